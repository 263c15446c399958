/*
 * Translated Descripcion of a Norma for one Idioma, keyed by IdNorma and IdIdioma, with navigation
 * to both.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class Norma_Idioma
    {
        public string IdNorma { get; set; }
        public string IdIdioma { get; set; }
        public string Descripcion { get; set; }
    
        public virtual Idioma Idioma { get; set; }
        public virtual Norma Norma { get; set; }
    }
}
