/*
 * Polymer as an id and a description, with no logic.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Polymer.
    /// </summary>
    public class Polimero
    {
        public short IdPolimero { get; set; }
        public string Descripcion { get; set; }
    }
}
