/*
 * Flat result row holding article, client and group descriptions, plus one Parametro with its
 * Valor, an Especificacion text and numeric bounds from EspecificacionDesde to
 * EspecificacionHasta.
 */
using System;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class SP_ControlCalidadReport_Result
    {
        public string IdArticuloInterno { get; set; }
        public string DescripcionArticulo { get; set; }
        public string DescripcionArticuloCliente { get; set; }
        public string DescripcionCliente { get; set; }
        public string GrupoTecnologico { get; set; }
        public string GrupoProducto { get; set; }
        public string Parametro { get; set; }
        /// <summary>
        /// Valor and both bounds are decimal?, so any of them may be missing from a row.
        /// </summary>
        public Nullable<decimal> Valor { get; set; }
        public string Especificacion { get; set; }
        public Nullable<decimal> EspecificacionDesde { get; set; }
        public Nullable<decimal> EspecificacionHasta { get; set; }
        public string DescripcionLarga { get; set; }
    }
}
