/*
 * Holds the filter values of the VA comparison query as settable properties with no logic;
 * EscaladoKg and Fecha are nullable, so a filter can leave the tier or the date unset.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Filter of the VA comparison; VerSeleccionado is a VerComparativaVA value.
    /// </summary>
    public class FiltroConsultaComparativaVA
    {
        public string Grupo { get; set; }
        public string Cliente { get; set; }
        public string ClienteFinal { get; set; }
        public string Articulo { get; set; }
        public bool VerReferenciaInterna { get; set; }
        public int? EscaladoKg { get; set; }
        /// <summary>
        /// Starts null, as nothing here creates the list.
        /// </summary>
        public List<string> AsistentesPermitidas { get; set; }
        public DateTime? Fecha { get; set; }
        public short VerSeleccionado { get; set; }
        public bool VerCantidadVA { get; set; }
        public decimal DiferenciaEurKgImportante { get; set; }
        public decimal DiferenciaVAImportante { get; set; }
    }
}
