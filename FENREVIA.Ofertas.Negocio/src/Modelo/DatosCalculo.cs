namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// A business's price calculation, as listed among the parametrisations.
    /// </summary>
    public class DatosCalculo
    {
        public short IdCalculo { get; set; }
        public short IdNegocio { get; set; }
        public string Negocio { get; set; }
    }
}
