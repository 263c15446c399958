/*
 * Lookup entity with a short id and a Descripcion, holding the FibraDT rows that reference it in a
 * collection started empty.
 */
using System.Collections.Generic;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class ProductConditioning
    {
        public ProductConditioning()
        {
            FibraDTs = new HashSet<FibraDT>();
        }

        public short IdProductConditioning { get; set; }
        public string Descripcion { get; set; }

        public virtual ICollection<FibraDT> FibraDTs { get; set; }
    }
}
