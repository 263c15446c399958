/*
 * Lot record for an article, with the order and its line, two references, origin, quality control
 * and state. All of them are strings except the int Linea.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class ArticuloLote
    {
        public string IdArticulo { get; set; }
        public string Lote { get; set; }
        public string Asignable { get; set; }
        public string Pedido { get; set; }
        public int Linea { get; set; }
        public string Referencia1 { get; set; }
        public string Referencia2 { get; set; }
        public string Origen { get; set; }
        public string ControlCalidad { get; set; }
        public string Estado { get; set; }
    }
}
