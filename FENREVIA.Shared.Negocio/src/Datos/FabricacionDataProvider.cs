/*
 * Returns the first value yielded by the SP_Obtener_ProduccionKgh stored procedure for the given
 * article, technology group, machine, work centre and cleaning flag, or null when it yields
 * nothing. The context is disposed right after the call.
 */
using FENREVIA.Shared.Negocio.Modelo;
using System.Linq;

namespace FENREVIA.Shared.Negocio.Datos
{
    /// <summary>
    /// Carga información relacionada con la fabricación
    /// </summary>
    public class FabricacionDataProvider
    {
        public decimal? ObtenerProduccionKgH(string idArticulo, string grupoTecnologico, string idMaquina, string centroTrabajo, bool esLimpieza)
        {
            using (var context = new FENREVIASharedEntities())
            {
                return context.SP_Obtener_ProduccionKgh(idArticulo, grupoTecnologico, idMaquina, centroTrabajo, esLimpieza).FirstOrDefault();
            }
        }
    }
}
