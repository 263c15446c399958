/*
 * Builds MailMessage objects from address strings, subject, body and attachment paths. The sender
 * comes from the config's mailSettings. ToStringAddresses and AnadirDirecciones form a round trip:
 * a collection joined with ';' splits back into the same addresses.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using System.Net.Mail;

namespace FENREVIA.Shared.Common
{
    public static class EmailExtensions
    {
        private static readonly char[] SeparadoresDireccion = { ';', ',' };

        /// <summary>
        /// Address lists are separated by ';' or ',' (the form ToStringAddresses writes); null or
        /// empty lists add nobody. The sender is the "from" of the config's mailSettings, and each
        /// path in adjuntos is attached as a file.
        /// </summary>
        public static MailMessage CrearMensajeEmail(string to, string cc, string cco, string subject, string body, List<string> adjuntos)
        {
            var mensaje = new MailMessage();
            var smtp = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
            if (smtp != null && !string.IsNullOrEmpty(smtp.From))
            {
                // Without a configured from address the message has no sender.
                mensaje.From = new MailAddress(smtp.From);
            }
            AnadirDirecciones(mensaje.To, to);
            AnadirDirecciones(mensaje.CC, cc);
            AnadirDirecciones(mensaje.Bcc, cco);
            mensaje.Subject = subject;
            mensaje.Body = body;
            // A null attachment list adds no attachments.
            foreach (var adjunto in adjuntos ?? new List<string>())
            {
                // Each path is opened as a file attachment, so a missing file throws.
                mensaje.Attachments.Add(new Attachment(adjunto));
            }
            return mensaje;
        }

        public static string ToStringAddresses(this MailAddressCollection direcciones)
        {
            return string.Join(";", direcciones.Select(d => d.Address));
        }

        private static void AnadirDirecciones(MailAddressCollection destino, string direcciones)
        {
            foreach (var direccion in (direcciones ?? string.Empty).Split(SeparadoresDireccion, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!string.IsNullOrWhiteSpace(direccion))
                {
                    // Trimming removes the space after a separator; Add throws FormatException for
                    // text that is not a valid address.
                    destino.Add(direccion.Trim());
                }
            }
        }
    }
}
