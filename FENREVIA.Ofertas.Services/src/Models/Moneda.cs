/*
 * A currency code and its exchange rate as returned by Calculadora/Divisas; the rate may be null.
 */
using System.Web;

namespace FENREVIA.Ofertas.Services.Models
{
    public class Moneda
    {
        public string Divisa { get; set; }
        public decimal? ValorCambio { get; set; }
    }
}
