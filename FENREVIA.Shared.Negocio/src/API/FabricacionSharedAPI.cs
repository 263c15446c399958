/*
 * Selects machines by plant, phase and subphase, and forwards production-rate queries to
 * FabricacionDataProvider.
 */
using FENREVIA.Shared.Negocio.Datos;
using FENREVIA.Shared.Negocio.Modelo;
using System.Collections.Generic;
using System.Linq;

namespace FENREVIA.Shared.Negocio.API
{
    public class FabricacionSharedAPI
    {
        public const string FaseExtrusion = "Extrusión";
        /// <summary>
        /// Machines in this phase are the only ones narrowed by subphase in SeleccionarMaquinas.
        /// </summary>
        public const string FaseOtros = "Otros";
        public const string SubFaseHomogeneizacion = "Homogeneizacion";

        public IEnumerable<Maquina> SeleccionarMaquinas(List<short> idPlantaList, List<string> fasesList, List<string> subfasesList, List<string> incluirMaquinas)
        {
            using (var repo = new RepositorioManager(new Modelo.FENREVIASharedEntities()))
            {
                // A null inclusion list becomes an empty one so that the Contains checks in the
                // filters can run.
                if (incluirMaquinas == null)
                {
                    incluirMaquinas = new List<string> { };
                }

                IEnumerable<Maquina> result = repo.Maquinas.SeleccionarTodos();

                // Each filter applies only when its list has items. A machine with no plant counts
                // as plant 0.
                if (idPlantaList != null && idPlantaList.Count > 0)
                {
                    result = result.Where(m => idPlantaList.Contains(m.IdPlanta ?? 0));
                }

                if (fasesList != null && fasesList.Count > 0)
                {
                    // Machines listed in incluirMaquinas pass the phase and subphase filters
                    // whatever their values.
                    result = result.Where(m => fasesList.Contains(m.Fase) || incluirMaquinas.Contains(m.IdMaquina));
                }

                if (subfasesList != null && subfasesList.Count > 0)
                {
                    // Only machines in the Otros phase are narrowed by subphase. For example, with
                    // phases {Otros} and subphases {Homogeneizacion}, an Otros machine in another
                    // subphase is dropped while one in Homogeneizacion stays.
                    result = result.Where(m => m.Fase != FaseOtros || subfasesList.Contains(m.Subfase) || incluirMaquinas.Contains(m.IdMaquina));
                }

                // ToList runs the filters while the repository is still open.
                return result.ToList();
            }
        }

        public decimal? ObtenerProduccionKgH(string idArticulo, string grupoTecnologico, string idMaquina, string centroTrabajo, bool esLimpieza)
        {
            FabricacionDataProvider provider = new FabricacionDataProvider();
            return provider.ObtenerProduccionKgH(idArticulo, grupoTecnologico, idMaquina, centroTrabajo, esLimpieza);
        }
    }
}
