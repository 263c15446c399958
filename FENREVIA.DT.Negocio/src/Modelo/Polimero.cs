/*
 * Entity keyed by a short IdPolimero, with a Descripcion and two code fields, CodigoIgualaciones
 * and CodigoDT. Its article links and per-language descriptions are collections the constructor
 * starts empty.
 */
using System.Collections.Generic;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class Polimero
    {
        public Polimero()
        {
            this.Articulo_Polimero = new HashSet<Articulo_Polimero>();
            this.Polimero_Idioma = new HashSet<Polimero_Idioma>();
        }

        public short IdPolimero { get; set; }
        public string Descripcion { get; set; }
        public string CodigoIgualaciones { get; set; }
        public string CodigoDT { get; set; }

        public virtual ICollection<Articulo_Polimero> Articulo_Polimero { get; set; }
        public virtual ICollection<Polimero_Idioma> Polimero_Idioma { get; set; }
    }
}
