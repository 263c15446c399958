namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    
    /// <summary>
    /// Customer of the group left out of a group offer.
    /// </summary>
    public class OfertaClienteExcluido
    {
        public int IdOfertaClienteExcluido { get; set; }
        public int IdOferta { get; set; }
        public string IdCliente { get; set; }
        public DateTime? FechaCreacion { get; set; }
        public string UsuarioCreacion { get; set; }
    
        public virtual Oferta Oferta { get; set; }
    }
}
