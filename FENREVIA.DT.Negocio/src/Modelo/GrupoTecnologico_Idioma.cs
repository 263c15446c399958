/*
 * Holds the Descripcion of one IdGrupoTecnologico for one IdIdioma, with navigation to the Idioma.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class GrupoTecnologico_Idioma
    {
        public string IdGrupoTecnologico { get; set; }
        public string IdIdioma { get; set; }
        public string Descripcion { get; set; }
        public virtual Idioma Idioma { get; set; }
    }
}
