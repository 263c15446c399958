namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// End customer of the tariffs.
    /// </summary>
    public class ClienteFinalTarifa
    {
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
    }
}
