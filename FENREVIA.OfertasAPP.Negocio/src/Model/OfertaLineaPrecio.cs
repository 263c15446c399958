/*
 * One price for an offer line, identified by IdOfertaLinea together with IdEscaladoKg and stored
 * as a decimal Valor.
 */
namespace FENREVIA.OfertasAPP.Negocio.Model
{
    public class OfertaLineaPrecio
    {
        public int IdOfertaLineaPrecio { get; set; }
        public int IdOfertaLinea { get; set; }
        public short IdEscaladoKg { get; set; }
        public decimal Valor { get; set; }
    }
}
