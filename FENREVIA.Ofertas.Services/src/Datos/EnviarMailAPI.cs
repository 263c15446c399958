/*
 * Mails an offer. Envio loads the offer by id and, if it exists, hands it to
 * OfertaAPI.ImprimirOfertaWeb with the chosen articles and the recipient. It returns true only
 * when the offer was found.
 */
using FENREVIA.Ofertas.Negocio.API;
using System.Net.Mail;
using System.Web;

namespace FENREVIA.Ofertas.Services.Datos
{
    public class EnviarMailAPI
    {
        public bool Envio(Models.EnvioMail mail)
        {
            OfertaAPI apiOferta = new OfertaAPI();
            var ofertaSeleccionada = apiOferta.ObtenerOferta(mail.IdOferta);

            if (ofertaSeleccionada != null)
            {
                apiOferta.ImprimirOfertaWeb(ofertaSeleccionada, mail.Articulos, mail.Destinatario);
                return true;
            }
            return false;
        }

    }
}
