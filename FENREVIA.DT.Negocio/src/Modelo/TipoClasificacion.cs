/*
 * Entity with a short id and a Descripcion. CASAPI.SeleccionarTiposClasificacion loads all of
 * these, and Clasificaciones starts empty.
 */
using System.Collections.Generic;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class TipoClasificacion
    {
        public TipoClasificacion()
        {
            Clasificaciones = new HashSet<Clasificacion>();
        }
        public short IdTipoClasificacion { get; set; }
        public string Descripcion { get; set; }

        public virtual ICollection<Clasificacion> Clasificaciones { get; set; }
    }
}
