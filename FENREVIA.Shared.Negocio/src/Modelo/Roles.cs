/*
 * Role values; Ninguno is 0, so an unset Roles reads as Ninguno.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
	public enum Roles
	{
		Ninguno = 0,
		Administrador = 1,
		FENREVIA = 2,
		IQAPCZ = 3,
		Norte = 4
	}
}
