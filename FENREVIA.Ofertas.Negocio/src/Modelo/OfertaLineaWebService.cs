namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Offer line as the phone app lists it.
    /// </summary>
    public class OfertaLineaWebService
    {
        public int IdLineaOferta { get; set; }
        public string Articulo { get; set; }
        public string Descripcion { get; set; }
    }
}
