/*
 * One calculated price of an offer line, keyed by weight tier and price type. OfertaLinea's
 * PrecioKg helpers read OfertaLineaPrecio rows and never these.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    public class OfertaLineaPrecioCalculado
    {
        public int IdOfertaLineaPrecioCalculado { get; set; }
        public int IdOfertaLinea { get; set; }
        public short IdEscaladoKg { get; set; }
        public short IdTipoPrecio { get; set; }
        public decimal Valor { get; set; }
    
        public virtual OfertaLinea OfertaLinea { get; set; }
        public virtual TipoPrecio TipoPrecio { get; set; }
    }
}
