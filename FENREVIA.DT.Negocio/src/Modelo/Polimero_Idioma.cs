/*
 * Translated Descripcion of a Polimero for one Idioma, keyed by IdPolimero and IdIdioma.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class Polimero_Idioma
    {
        public short IdPolimero { get; set; }
        public string IdIdioma { get; set; }
        public string Descripcion { get; set; }
    
        public virtual Idioma Idioma { get; set; }
        public virtual Polimero Polimero { get; set; }
    }
}
