namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Tariff price of an article for one kg tier.
    /// </summary>
    public class PrecioEscaladoTarifa
    {
        public string Articulo { get; set; }
        public short EscaladoKg { get; set; }
        public decimal Valor { get; set; }
    }
}
