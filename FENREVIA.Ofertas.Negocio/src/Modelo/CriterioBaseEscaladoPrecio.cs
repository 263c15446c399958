namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// A kg tier and price type pair used by a criterion. Pairs compare by value, so Distinct gives
    /// each pair once.
    /// </summary>
    public class CriterioBaseEscaladoPrecio
    {
        public short IdTipoPrecio { get; set; }
        public short IdEscaladoKg { get; set; }

        public override bool Equals(object obj)
        {
            var otro = obj as CriterioBaseEscaladoPrecio;
            return otro != null && otro.IdTipoPrecio == IdTipoPrecio && otro.IdEscaladoKg == IdEscaladoKg;
        }

        public override int GetHashCode()
        {
            return IdTipoPrecio * 397 ^ IdEscaladoKg;
        }
    }
}
