namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Payment term, one row per language.
    /// </summary>
    public class FormaPago
    {
        public string IdFormaPago { get; set; }
        public string Idioma { get; set; }
        public string Descripcion { get; set; }
    }
}
