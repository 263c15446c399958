/*
 * Business record whose IdNegocio is passed on to fetch that business's aplicaciones.
 */
using System;

namespace FENREVIA.OfertasAPP.Negocio.Model
{
    public class Negocio
    {
        public short IdNegocio { get; set; }
        public String Descripcion { get; set; }
    }
}
