using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Hazard classification types.
    /// </summary>
    public interface ITipoClasificacionRepositorio : IRepositorio<TipoClasificacion, short>
    {
    }
}
