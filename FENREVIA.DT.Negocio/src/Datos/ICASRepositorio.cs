/*
 * Adds hazard classifications to the generic CAS repository: they are listed per CAS id, saved as
 * whole entities, and deleted by classification id alone.
 */
using System.Collections.Generic;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// CAS substances and their hazard classifications.
    /// </summary>
    public interface ICASRepositorio : IRepositorio<CAS, string>
    {
        List<Clasificacion> ObtenerClasificacion(string idCAS);
        void GuardarClasificacion(Clasificacion entity);
        void EliminarClasificacion(short idClasificacion);
    }
}
