/*
 * Flat result row for a fibre article's sheet. It holds identity and group texts, fibre type and
 * conditioning as descriptions, fusion temperatures, and concentration and colour values.
 */
using System;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class SP_FichaTecnicaFibraReport_Result
    {
        public string IdArticuloInterno { get; set; }
        public string Carrier { get; set; }
        public string DescripcionArticulo { get; set; }
        public string GrupoTecnologico { get; set; }
        public string Material { get; set; }
        public string GrupoProducto { get; set; }
        public bool Unitario { get; set; }
        public string TipoFibra { get; set; }
        /// <summary>
        /// The three fusion temperatures are short? and each may be null on its own: a Desde to
        /// Hasta range plus a separate maximum.
        /// </summary>
        public Nullable<short> TemperaturaFusionDesde { get; set; }
        public Nullable<short> TemperaturaFusionHasta { get; set; }
        public Nullable<short> TemperaturaFusionMaxima { get; set; }
        public string DensidadAparente { get; set; }
        public string DispersionColor { get; set; }
        public string SolidezLuz { get; set; }
        public Nullable<decimal> PorcentajeConcentracion { get; set; }
        public string PuntoFusion { get; set; }
        public string DescripcionTipoFibra { get; set; }
        public string Dosificacion { get; set; }
        /// <summary>
        /// The colour values L, A, B, C and H and ColorIntensidad are strings, not numbers.
        /// </summary>
        public string ColorL { get; set; }
        public string ColorA { get; set; }
        public string ColorB { get; set; }
        public string ColorC { get; set; }
        public string ColorH { get; set; }
        public string ColorIntensidad { get; set; }
        public string ProductConditioning { get; set; }
    }
}
