namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// New price of an article for one kg tier in a price increase.
    /// </summary>
    public class IncrementoPreciosLinea
    {
        public int IdIncrementoPreciosLinea { get; set; }
        public int IdIncrementoPrecios { get; set; }
        public string IdArticulo { get; set; }
        public short IdEscaladoKg { get; set; }
        public decimal Precio { get; set; }
    
        public virtual IncrementoPrecio IncrementoPrecio { get; set; }
    }
}
