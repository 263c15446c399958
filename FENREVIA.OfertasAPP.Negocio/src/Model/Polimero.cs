/*
 * Polymer record with a short id and a description, as listed by the calculator service.
 */
using System;

namespace FENREVIA.OfertasAPP.Negocio.Model
{
    public class Polimero
    {
        public short IdPolimero { get; set; }
        public String Descripcion { get; set; }
    }
}
