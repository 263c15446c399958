using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Polymers.
    /// </summary>
    public interface IPolimeroRepositorio : IRepositorio<Polimero, short>
    {
    }
}
