/*
 * Defines three tariff type codes and a static list holding them in the order Tarifa, Oferta,
 * OfertaSPOT.
 */
using System.Collections.Generic;

namespace FENREVIA.Ofertas.Negocio.Datos
{
    public class ListaTiposTarifa
    {
        public static List<string> TiposTarifa = new List<string>() { TipoTarifa.Tarifa, TipoTarifa.Oferta, TipoTarifa.OfertaSPOT };
    }
    public class TipoTarifa
    {
        public const string OfertaSPOT = "SP";
        public const string Oferta = "OF";
        public const string Tarifa = "01";
    }
}
