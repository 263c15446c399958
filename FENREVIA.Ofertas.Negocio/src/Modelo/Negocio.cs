namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Line of business; offers and calculations belong to one. It has no collection of its offers: an offer added
    /// with a business already used for another would add that other offer again.
    /// </summary>
    public class Negocio
    {
        public short IdNegocio { get; set; }
        public string Descripcion { get; set; }
        public bool ProponerDatosOferta { get; set; }
    }
}
