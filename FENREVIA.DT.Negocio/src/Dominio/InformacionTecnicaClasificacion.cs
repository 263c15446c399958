/*
 * Classification codes for an article's technical information; zero, NoExiste, is the default.
 */
namespace FENREVIA.DT.Negocio.Dominio
{
	public enum InformacionTecnicaClasificacion
	{
		NoExiste = 0,
		Fibra = 1,
		Plastico = 2,
		NuevoFibra = 3,
		NuevoPlastico = 4
	}

}
