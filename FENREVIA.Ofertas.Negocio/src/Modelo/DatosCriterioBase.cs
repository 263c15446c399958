namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System.Collections.Generic;
    using System.Data;
    
    /// <summary>
    /// Value grid of a criterion: its rows, and the column ids with their headers.
    /// </summary>
    public class DatosCriterioBase
    {
        public DataTable Valores { get; set; }
        public Dictionary<short, string> Columnas { get; set; }
    }
}
