namespace FENREVIA.Ofertas.Negocio
{
    /// <summary>
    /// What a price is calculated for: article (empty for a given cost), plant, business,
    /// application, area, polymer and currency, with the line's own distributor increase and
    /// commission.
    /// </summary>
    public class ParametrosCalculoPrecio
    {
        public string IdArticulo { get; set; }
        public short IdPlanta { get; set; }
        public short IdNegocio { get; set; }
        public short IdAplicacion { get; set; }
        public string IdArea { get; set; }
        public short IdPolimero { get; set; }
        public string Moneda { get; set; }
        public decimal MonedaValorCambio { get; set; }
        public decimal? IncrementoNoDistribuidor { get; set; }
        public decimal? Comision { get; set; }
    }
}
