/*
 * Entity with a short IdPlanta, a ValidaDT flag and an Almacenes collection that the constructor
 * starts empty.
 */
using System.Collections.Generic;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class Planta
    {
        public Planta()
        {
            Almacenes = new HashSet<Almacen>();
        }
        public short IdPlanta { get; set; }
        public bool ValidaDT { get; set; }

        public virtual ICollection<Almacen> Almacenes { get; set; }
    }
}
