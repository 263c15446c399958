/*
 * Offer summary whose IdOferta is the id used to load its lines.
 */
using System;

namespace FENREVIA.OfertasAPP.Negocio.Model
{
    public class Oferta
    {
        public int IdOferta { get; set; }
        public String Cliente { get;set; }
        public DateTime Fecha { get; set; }
        public String Articulos { get; set; }
    }
}
