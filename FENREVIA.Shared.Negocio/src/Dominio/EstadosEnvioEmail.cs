/*
 * Email send states; Pendiente is 0, so it is the default value.
 */
namespace FENREVIA.Shared.Negocio.Dominio
{
	public enum EstadosEnvioEmail
	{
		Pendiente = 0,
		Enviado = 1,
		Error = 2
	}
}
