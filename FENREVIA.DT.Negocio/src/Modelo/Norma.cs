/*
 * Entity keyed by IdNorma with a Descripcion, the classifications that reference it and its
 * per-language descriptions. Both collections start as empty HashSets.
 */
using System.Collections.Generic;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class Norma
    {
        public Norma()
        {
            Clasificacions = new HashSet<Clasificacion>();
            this.Norma_Idioma = new HashSet<Norma_Idioma>();
        }

        public string IdNorma { get; set; }
        public string Descripcion { get; set; }

        public virtual ICollection<Clasificacion> Clasificacions { get; set; }
        public virtual ICollection<Norma_Idioma> Norma_Idioma { get; set; }
    }
}
