/*
 * Currency record: code, optional exchange value and its date.
 */
using System;

namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class Moneda
    {
        public string Divisa { get; set; }
        public Nullable<decimal> ValorCambio { get; set; }
        public DateTime Fecha { get; set; }
    }
}
