/*
 * Reads plants and warehouses, each sorted by its code, inside a short-lived repository context.
 * Plants can be narrowed to a list of allowed codes, or to the codes PermisosAPI resolves for a
 * user.
 */
using System.Collections.Generic;
using System.Linq;
using FENREVIA.Shared.Negocio.Datos;
using FENREVIA.Shared.Negocio.Modelo;

namespace FENREVIA.Shared.Negocio.API
{
	public class PlantaAPI
	{
		public List<Planta> SeleccionarPlantas()
		{
			using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
			{
                return repo.Plantas.SeleccionarTodos().OrderBy(c => c.CodigoPlanta).ToList();
			}
		}

        /// <summary>
        /// Resolving the permissions opens separate repository contexts before the plant query
        /// opens its own.
        /// </summary>
        public List<Planta> SeleccionarPlantas(string usuario)
        {
			PermisosAPI permisos = new PermisosAPI();
			List<string> plantasPermitidas = permisos.ObtenerPlantasUsuario(usuario);
			return SeleccionarPlantas(plantasPermitidas);
        }

		/// <summary>
		/// An empty list of allowed codes yields an empty result.
		/// </summary>
		public List<Planta> SeleccionarPlantas(List<string> plantasPermitidas)
		{
			using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
			{
				// Filtering by the permitted codes happens in memory, ordered by code.
				return repo.Plantas.SeleccionarTodos().Where(p => plantasPermitidas.Contains(p.CodigoPlanta)).OrderBy(c => c.CodigoPlanta).ToList();
			}
		}

		public List<Almacen> SeleccionarAlmacenes()
		{
			using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
			{
				return repo.Almacenes.SeleccionarTodos().OrderBy(c => c.CodigoAlmacen).ToList();
			}
		}
	}
}
