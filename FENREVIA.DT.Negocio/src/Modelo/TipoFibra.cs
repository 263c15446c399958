/*
 * Lookup entity with a short id and a Descripcion, holding its FibraDT rows in a collection
 * started empty.
 */
using System.Collections.Generic;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class TipoFibra
    {
        public TipoFibra()
        {
            FibraDTs = new HashSet<FibraDT>();
        }

        public short IdTipoFibra { get; set; }
        public string Descripcion { get; set; }

        public virtual ICollection<FibraDT> FibraDTs { get; set; }
    }
}
