/*
 * Article record pairing a code with its description text.
 */
using System;

namespace FENREVIA.OfertasAPP.Negocio.Model
{
    public class Articulo
    {
        public String Codigo { get; set; }
        public String Descripcion { get; set; }
    }
}
