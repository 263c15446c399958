/*
 * Declares an empty class with no members or behaviour.
 */
namespace FENREVIA.Shared.Negocio.Datos
{
    public class SqlServiceProviderRevolver
    {
    }
}
