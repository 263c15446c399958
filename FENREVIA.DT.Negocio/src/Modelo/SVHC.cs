/*
 * Entity with a short IdSVHC and three descriptions: Descripcion, DescripcionAnexo14 and
 * DescripcionAnexo17. Its article links and translations start as empty HashSets.
 */
using System.Collections.Generic;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class SVHC
    {
        public SVHC()
        {
            this.Articulo_SVHC = new HashSet<Articulo_SVHC>();
            this.SVHC_Idioma = new HashSet<SVHC_Idioma>();
        }
        public short IdSVHC { get; set; }
        public string Descripcion { get; set; }
        public string DescripcionAnexo14 { get; set; }
        public string DescripcionAnexo17 { get; set; }

        public virtual ICollection<Articulo_SVHC> Articulo_SVHC { get; set; }
        public virtual ICollection<SVHC_Idioma> SVHC_Idioma { get; set; }
    }
}
