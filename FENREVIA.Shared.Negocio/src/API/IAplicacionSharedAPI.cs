/*
 * Contract that returns the application environment and the user name as strings.
 */
namespace FENREVIA.Shared.Negocio.API
{
	public interface IAplicacionSharedAPI
	{
		string ObtenerEntornoAplicacion();
		string ObtenerNombreUsuario();
	}
}
