/*
 * Application record, tied to a Negocio through IdNegocio and listed per business by the
 * calculator service.
 */
using System;

namespace FENREVIA.OfertasAPP.Negocio.Model
{
    public class Aplicacion
    {
        public short IdAplicacion { get; set; }
        public short IdNegocio { get; set; }
        public String Descripcion { get; set; }
    }
}
