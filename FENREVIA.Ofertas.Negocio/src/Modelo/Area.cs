/*
 * Identifier and name of a sales area.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Sales area.
    /// </summary>
    public class Area
    {
        public string IdArea { get; set; }
        public string Nombre { get; set; }
    }
}
