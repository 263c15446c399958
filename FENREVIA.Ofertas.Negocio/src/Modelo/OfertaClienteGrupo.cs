namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Customer of a group offer, and whether the offer leaves it out.
    /// </summary>
    public class OfertaClienteGrupo
    {
        public string IdCliente { get; set; }
        public string Nombre { get; set; }
        public bool EstaExcluidoOferta { get; set; }
    }
}
