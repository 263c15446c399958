namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Delivery condition, one row per language.
    /// </summary>
    public class CondicionEntrega
    {
        public string IdCondicionEntrega { get; set; }
        public string Idioma { get; set; }
        public string DescripcionCompleta { get; set; }
    }
}
