/*
 * Named plant identifiers with fixed, non-contiguous numeric values.
 */
namespace FENREVIA.Shared.Negocio.API
{
	public enum Plantas
	{
		MasiesRoda = 1,
		Ibi = 7,
		Navarra = 9,
		Czech = 16
	}
}
