using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Document languages.
    /// </summary>
    public interface IIdiomaRepositorio : IRepositorio<Idioma, string>
    {
    }
}
