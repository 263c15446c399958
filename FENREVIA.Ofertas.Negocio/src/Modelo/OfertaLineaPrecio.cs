/*
 * One price of an offer line for one weight tier, read and written through OfertaLinea.PrecioKg
 * and SetPrecioKg.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    public class OfertaLineaPrecio
    {
        public int IdOfertaLineaPrecio { get; set; }
        public int IdOfertaLinea { get; set; }
        public short IdEscaladoKg { get; set; }
        public decimal Valor { get; set; }
    
        public virtual OfertaLinea OfertaLinea { get; set; }
    }
}
