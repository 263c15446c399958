/*
 * Numbers the report kinds: offer document, tariff list and price increase.
 */
using FENREVIA.Ofertas.Negocio.Datos;
using FENREVIA.Ofertas.Negocio.Modelo;

namespace FENREVIA.Ofertas.Negocio.Informes
{
    public enum Informes
    {
        DocOferta = 1,
        DocTarifas = 2,
        DocIncrementoPrecios = 3
    }
}
