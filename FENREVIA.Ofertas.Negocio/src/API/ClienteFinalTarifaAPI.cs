/*
 * Looks up end-customer tariff records. Each call opens its own repository manager over a fresh
 * OfertasEntities context and disposes it before returning.
 */
using FENREVIA.Ofertas.Negocio.Datos;
using FENREVIA.Ofertas.Negocio.Modelo;
using System.Collections.Generic;
using System.Linq;

namespace FENREVIA.Ofertas.Negocio.API
{
	public class ClienteFinalTarifaAPI
	{
		public ClienteFinalTarifa ObtenerClienteFinal(string idCliente)
		{
			using (RepositorioManager repositorios = new RepositorioManager(new OfertasEntities()))
			{
				// Gives the first record whose code equals idCliente exactly, or null when none
				// matches.
				return repositorios.ClientesFinales.Seleccionar(c => c.Codigo == idCliente).FirstOrDefault();
			}
		}

		public List<ClienteFinalTarifa> SeleccionarClientesFinales(string filtro)
		{
			using (RepositorioManager repositorios = new RepositorioManager(new OfertasEntities()))
			{
				// Matches the filter text anywhere in the code or the description; ToList runs the
				// query before the context is disposed.
				return repositorios.ClientesFinales.Seleccionar(c => c.Codigo.Contains(filtro) || c.Descripcion.Contains(filtro)).ToList();
			}
		}
	}
}
