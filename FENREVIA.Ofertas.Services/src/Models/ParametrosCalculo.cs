/*
 * Body of Calculadora/Calcular. A null or empty IdArticulo selects the new-article calculation,
 * which is the only case where Coste is used.
 */
using System.Web;

namespace FENREVIA.Ofertas.Services.Models
{
    public class ParametrosCalculo
    {
        public short IdNegocio { get; set; }

        public string IdArticulo { get; set; }

        public short IdAplicacion { get; set; }

        public short IdPolimero { get; set; }

        public string Moneda { get; set; }

        public decimal MonedaValorCambio { get; set; }

        public decimal Coste { get; set; }
    }
}
