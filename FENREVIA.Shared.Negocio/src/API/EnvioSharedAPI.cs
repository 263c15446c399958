/*
 * Sends one stored email message and records the outcome on it. The message and its attachments
 * are loaded by code and turned into a MailMessage, which is sent through CanalNotificacionEmail.
 * The row is then marked sent or failed and saved through the same repository.
 */
using FENREVIA.Shared.Common;
using FENREVIA.Shared.Negocio.Datos;
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;

namespace FENREVIA.Shared.Negocio.API
{
    public class EnvioSharedAPI
    {
        public void EnviarMensajeEmail(Guid idMensaje)
        {
            using (var repo = new RepositorioManager(new Modelo.FENREVIASharedEntities()))
            {
                var mail = repo.MensajesEmail.SeleccionarIncluye(m => m.Codigo == idMensaje, i => i.Adjuntos).FirstOrDefault();
                // An unknown id is reported as an ApplicationException before anything is built or
                // sent.
                if (mail == null)
                {
                    throw new ApplicationException(string.Format("No existe mensaje {0}", idMensaje.ToString()));
                }

                var mailMessage = EmailExtensions.CrearMensajeEmail(mail.To, mail.CC, mail.CCO, mail.Subject, mail.Body, null);

                foreach (var adjunto in mail.Adjuntos)
                {
                    // Each attachment is read from its stored bytes and added under its stored
                    // file name.
                    mailMessage.Attachments.Add(new Attachment(new MemoryStream(adjunto.Datos), adjunto.Nombre));
                }

                try
                {
                    var sender = new CanalNotificacionEmail(mailMessage);
                    sender.Enviar();
                    // The send time is recorded only after Enviar returns without throwing.
                    mail.FechaEnvio = DateTime.Now;
                    mail.Estado = (short)Dominio.EstadosEnvioEmail.Enviado;
                    repo.MensajesEmail.Modificar(mail);
                    repo.SaveChanges();
                }
                catch (Exception ex)
                {
                    // On failure the error state and message are saved first, and the exception is
                    // then rethrown, so the caller still sees the original exception.
                    Logger.Error(string.Format("Error enviar email server {0}", idMensaje.ToString()),ex);
                    mail.Estado = (short)Dominio.EstadosEnvioEmail.Error;
                    mail.Error = ex.Message;
                    repo.MensajesEmail.Modificar(mail);
                    repo.SaveChanges();
                    throw;
                }
            }
        }
    }
}
