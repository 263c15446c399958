/*
 * JSON body of the offer mail request: the offer id, the chosen articles and the recipient.
 */
using System.Collections.Generic;

namespace FENREVIA.OfertasAPP.Negocio.Model
{
    public class EnvioMail
    {
        public int IdOferta { get; set; }
        public List<string> Articulos { get; set; }
        public string Destinatario { get; set; }
    }
}
