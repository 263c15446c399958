/*
 * Reads business records. Each call opens a new repository manager over a fresh OfertasEntities
 * context and disposes it on return; the class keeps no fields, so calls need no particular order.
 */
using FENREVIA.Ofertas.Negocio.Datos;
using FENREVIA.Ofertas.Negocio.Modelo;
using System.Collections.Generic;

namespace FENREVIA.Ofertas.Negocio.API
{
	public class NegocioAPI
	{
		public IEnumerable<Modelo.Negocio> ObtenerNegocios()
		{
			using (RepositorioManager repositorios = new RepositorioManager(new OfertasEntities()))
			{
				return repositorios.Negocios.SeleccionarTodos();
			}
		}

		public Modelo.Negocio ObtenerNegocio(int idNegocio)
		{
			using (RepositorioManager repositorios = new RepositorioManager(new OfertasEntities()))
			{
				return repositorios.Negocios.Obtener(idNegocio);
			}
		}
	}
}
