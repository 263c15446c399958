namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    
    /// <summary>
    /// Offer as the phone app lists it.
    /// </summary>
    public class OfertaWebService
    {
        public int IdOferta { get; set; }
        public string Cliente { get; set; }
        public DateTime Fecha { get; set; }
        public string Articulos { get; set; }
    }
}
