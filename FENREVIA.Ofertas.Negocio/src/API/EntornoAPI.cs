/*
 * Reports the application environment by passing a short-lived OfertasEntities context to
 * ConnectionHelper; the context is disposed once the value is returned.
 */
using FENREVIA.Ofertas.Negocio.Datos;
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Shared.Common;

namespace FENREVIA.Ofertas.Negocio.API
{
	public class EntornoAPI
	{
		public string ObtenerEntornoAplicacion()
		{
			using (OfertasEntities dominio = new OfertasEntities())
			{
				return ConnectionHelper.ObtenerEntornoAplicacion(dominio);
			}
		}
	}
}
