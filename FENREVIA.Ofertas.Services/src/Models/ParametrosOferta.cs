/*
 * Client and article identifiers posted to Oferta/Ofertas to select their offers.
 */
using System.Web;

namespace FENREVIA.Ofertas.Services.Models
{
    public class ParametrosOferta
    {
        public string Cliente { get; set; }
        public string Articulo { get; set; }
    }
}
