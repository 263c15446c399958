/*
 * Holds the tariff query's filter as settable properties with no logic: text keys, an optional
 * date and flags for what to show.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Filter of the tariff query.
    /// </summary>
    public class FiltroConsultaTarifas
    {
        public string Grupo { get; set; }
        public string Cliente { get; set; }
        public string ClienteFinal { get; set; }
        public string Representante { get; set; }
        public string Articulo { get; set; }
        public string ListaPrecios { get; set; }
        public DateTime? Fecha { get; set; }
        public bool VerHistorico { get; set; }
        public bool VerCoste { get; set; }
        public bool VerReferenciaInterna { get; set; }
        public bool VerSoloTarifasAplica { get; set; }
        /// <summary>
        /// Starts null, as the class has no constructor to create it.
        /// </summary>
        public List<string> AsistentesPermitidas { get; set; }
    }
}
