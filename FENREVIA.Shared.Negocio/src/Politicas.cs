/*
 * Policy names to pass to TieneAccesoPolitica; each must equal a PoliticaSeguridad.Nombre exactly.
 */
namespace FENREVIA.Shared.Negocio
{
    public static class Politicas
    {
        public static readonly string OfertasConfiguradorPrecios = "OfertasConfiguradorPrecios";
        public static readonly string OfertasCrearOfertas = "OfertasCrearOfertas";
        public static readonly string FacturacionValidarPedidoAdministracion = "FacturacionValidarPedidoAdministracion";
    }
}
