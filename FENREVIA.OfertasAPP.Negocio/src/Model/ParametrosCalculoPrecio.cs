/*
 * Inputs to the price calculation, sent as the JSON body of the Calcular request; the short ids
 * select the business, application and polymer.
 */
using System;

namespace FENREVIA.OfertasAPP.Negocio.Model
{
    public class ParametrosCalculoPrecio
    {
        public short IdNegocio { get; set; }
        public String IdArticulo { get; set; }
        public short IdAplicacion { get; set; }
        public short IdPolimero { get; set; }
        public String Moneda { get; set; }
        /// <summary>
        /// A decimal sent alongside Moneda and Coste as part of the same request body.
        /// </summary>
        public Decimal MonedaValorCambio { get; set; }
        public Decimal Coste { get; set; }

    }
}
