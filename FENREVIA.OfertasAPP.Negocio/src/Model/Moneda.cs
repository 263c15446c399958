/*
 * Currency with an optional exchange value, which is null when the service sends none.
 */
namespace FENREVIA.OfertasAPP.Negocio.Model
{
    public  class Moneda
    {
        public string Divisa { get; set; }
        public decimal? ValorCambio { get; set; }
    }
}
