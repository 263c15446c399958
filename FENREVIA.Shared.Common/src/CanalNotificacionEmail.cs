using System.Configuration;
using System.Net.Configuration;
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
                // Mono's SmtpClient takes host and port from mailSettings but not the pickup directory delivery.
                var smtp = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
                if (smtp != null && smtp.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                {
                    cliente.DeliveryMethod = smtp.DeliveryMethod;
                    cliente.PickupDirectoryLocation = smtp.SpecifiedPickupDirectory.PickupDirectoryLocation;
                }
                cliente.Send(_mensaje);
            }
        }
    }
}
