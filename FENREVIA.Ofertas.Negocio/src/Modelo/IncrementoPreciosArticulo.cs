namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    
    /// <summary>
    /// Article of a price increase, with its current tariff dates, cost and base price.
    /// </summary>
    public class IncrementoPreciosArticulo
    {
        public int IdIncrementoPreciosArticulo { get; set; }
        public int IdIncrementoPrecios { get; set; }
        public string IdArticulo { get; set; }
        public string ArticuloDescripcion { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public decimal Coste { get; set; }
        public decimal PrecioBase { get; set; }
    
        public virtual IncrementoPrecio IncrementoPrecio { get; set; }
    }
}
