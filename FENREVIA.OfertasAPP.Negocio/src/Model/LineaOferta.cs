/*
 * One line of an offer; its IdLineaOferta is the id used to request that line's prices.
 */
namespace FENREVIA.OfertasAPP.Negocio.Model
{
    public class LineaOferta
    {
        public int IdLineaOferta { get; set; }
        public string Articulo { get; set; }
        public string Descripcion { get; set; }
    }
}
