namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Kg tier; IdEscaladoKg is the kg value and 0 the single price.
    /// </summary>
    public class EscaladoKg
    {
        public short IdEscaladoKg { get; set; }
        public string Descripcion { get; set; }
        public int Valor { get; set; }
        public bool EsArticuloPulverizado { get; set; }
    }
}
