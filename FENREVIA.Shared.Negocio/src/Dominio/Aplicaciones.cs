/*
 * Application enum with a single value, Ofertas, fixed at 1.
 */
namespace FENREVIA.Shared.Negocio.Dominio
{
	public enum Aplicaciones
	{
		Ofertas = 1
	}
}
