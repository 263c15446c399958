using System.Net.Mail;
using FENREVIA.Shared.Common.Interfaces;

namespace FENREVIA.Shared.Common
{
    /// <summary>
    /// Sends a mail directly with System.Net.Mail; host, port, delivery method and pickup
    /// directory come from the config's mailSettings.
    /// </summary>
    public class CanalNotificacionEmail : ICanalNotificacion
    {
        private readonly MailMessage _mensaje;

        public CanalNotificacionEmail(MailMessage mensaje)
        {
            _mensaje = mensaje;
        }

        public void Enviar()
        {
            using (var cliente = new SmtpClient())
            {
                cliente.Send(_mensaje);
            }
        }
    }
}
