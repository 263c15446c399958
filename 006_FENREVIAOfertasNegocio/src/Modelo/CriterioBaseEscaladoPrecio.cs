namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// A kg tier and price type pair used by a criterion.
    /// </summary>
    public class CriterioBaseEscaladoPrecio
    {
        public short IdTipoPrecio { get; set; }
        public short IdEscaladoKg { get; set; }
    }
}
