/*
 * Carries one row of the offer search as plain settable properties with no logic of its own, so
 * whatever fills the row gives the values their meaning.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    
    /// <summary>
    /// Row of the offer search.
    /// </summary>
    public class DatosOferta
    {
        public int IdOferta { get; set; }
        public int? IdOfertaOrigen { get; set; }
        public int NumeroVersion { get; set; }
        public string DescripcionOferta { get; set; }
        public string Negocio { get; set; }
        public string IdCliente { get; set; }
        public string DescripcionCliente { get; set; }
        public DateTime Fecha { get; set; }
        /// <summary>
        /// Nullable, unlike Fecha, so a row can have no print date.
        /// </summary>
        public DateTime? FechaImpresion { get; set; }
        public string DescripcionRepresentante { get; set; }
        public string DescripcionResponsable { get; set; }
        public string DescripcionAsistente { get; set; }
        /// <summary>
        /// All the offer's articles travel as one string, not a list.
        /// </summary>
        public string Articulos { get; set; }
        public bool IntegradaM3 { get; set; }
    }
}
