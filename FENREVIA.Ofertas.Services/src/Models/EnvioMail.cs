/*
 * Body of Oferta/MailOferta: the offer id, the articles to include and the recipient, all passed
 * on to the offer printing.
 */
using System.Collections.Generic;
using System.Web;

namespace FENREVIA.Ofertas.Services.Models
{
    public class EnvioMail
    {
        public int IdOferta { get; set; }
        public List<string> Articulos { get; set; }
        public string Destinatario { get; set; }
    }
}
