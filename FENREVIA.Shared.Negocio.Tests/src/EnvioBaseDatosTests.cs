/*
 * Runs the email queue end to end. CanalNotificacionEmailServer stores a message and its
 * attachment rows and POSTs to the mail service address. EnvioSharedAPI.EnviarMensajeEmail then
 * delivers a stored message by its code and updates its estado. SMTP writes into a pickup
 * directory, so delivered mail is read back as files. A second part checks that a missing service
 * is logged, and that failed delivery and unknown codes raise exceptions. Subjects start with T10,
 * so the base cleanup removes the rows.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;
using System.Text;
using System.Threading;
using FENREVIA.Shared.Negocio.API;
using FENREVIA.Shared.Negocio.Dominio;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Shared.Negocio.Tests
{
    [TestClass]
    public class EnvioBaseDatosTests : PruebaBaseDatos
    {
        /// <summary>
        /// This is the pickup directory of the smtp mailSettings section, where SmtpClient writes
        /// each mail as a file.
        /// </summary>
        private static string Buzon
        {
            get { return ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).SpecifiedPickupDirectory.PickupDirectoryLocation; }
        }

        /// <summary>
        /// The server channel stores the message and calls the mail service (ServicioEnvioMailsServer); here the test
        /// answers that call as the service does, with EnvioSharedAPI, which mails it to the pickup directory.
        /// </summary>
        [TestMethod]
        public void ColaDeCorreo()
        {
            // Recreating the directory empty lets the later Single see only this test's mail.
            if (Directory.Exists(Buzon))
            {
                Directory.Delete(Buzon, true);
            }
            Directory.CreateDirectory(Buzon);
            var servicio = new HttpListener();
            servicio.Prefixes.Add(ConfigurationManager.AppSettings["ServicioEnvioMailsServer"]);
            servicio.Start();
            try
            {
                // Listening starts before Enviar, so the service call is captured.
                var llamada = servicio.GetContextAsync();
                using (var mensaje = new MailMessage("t10@localhost", "cliente@localhost", "T10 Oferta", "Adjunta la oferta"))
                {
                    mensaje.CC.Add("copia@localhost");
                    mensaje.Attachments.Add(new Attachment(new MemoryStream(Encoding.ASCII.GetBytes("PDF")), "oferta.pdf"));
                    new CanalNotificacionEmailServer(mensaje, Aplicaciones.Ofertas).Enviar();
                }
                Assert.IsTrue(llamada.Wait(TimeSpan.FromSeconds(30)), "the mail service was not called");
                var contexto = llamada.Result;
                // The last URL segment carries the message's code as a GUID.
                var codigo = Guid.Parse(contexto.Request.Url.Segments.Last());
                Assert.AreEqual("POST", contexto.Request.HttpMethod);
                // Before the service is answered, the stored row must hold To, CC, estado 0 and
                // exactly one attachment.
                Assert.AreEqual("cliente@localhost|copia@localhost|0|1", Ejecutar(@"SELECT m.""to"" || '|' || m.cc || '|' || m.estado || '|' || count(a.*)
                    FROM shared.mensajeemail m JOIN shared.mensajeemail_adjunto a USING (idmensajeemail) WHERE m.codigo = @p0 GROUP BY m.idmensajeemail", codigo));

                // The request is answered only after the send, as the service would answer, and
                // closing the response releases the waiting caller.
                new EnvioSharedAPI().EnviarMensajeEmail(codigo);
                contexto.Response.Close();

                // A successful send sets estado to Enviado and fills fechaenvio.
                Assert.AreEqual((short)EstadosEnvioEmail.Enviado, Ejecutar("SELECT estado FROM shared.mensajeemail WHERE codigo = @p0 AND fechaenvio IS NOT NULL", codigo));
                var correo = File.ReadAllText(Directory.GetFiles(Buzon).Single());
                foreach (var texto in new[] { "T10 Oferta", "cliente@localhost", "copia@localhost", "oferta.pdf" })
                {
                    StringAssert.Contains(correo, texto);
                }
            }
            finally
            {
                // Closing the listener also leaves the service address unanswered for the second
                // part.
                servicio.Close();
            }

            // With the service down, the failed call is logged and nothing escapes the send.
            var registro = new StringWriter();
            var escucha = new TextWriterTraceListener(registro);
            Trace.Listeners.Add(escucha);
            try
            {
                using (var mensaje = new MailMessage("t10@localhost", "cliente@localhost", "T10 Sin servicio", ""))
                {
                    new CanalNotificacionEmailServer(mensaje, Aplicaciones.Ofertas).Enviar();
                }
                // The check polls with Flush for up to 30 seconds because the log line may arrive
                // after Enviar returns.
                Assert.IsTrue(SpinWait.SpinUntil(() => { escucha.Flush(); return registro.ToString().Contains("Error llamada al servicio de envio de correo"); }, TimeSpan.FromSeconds(30)));
            }
            finally
            {
                // Removing the listener keeps later traces out of this writer.
                Trace.Listeners.Remove(escucha);
            }
        }

        [TestMethod]
        public void EnvioFallidoOInexistente()
        {
            // The pickup directory (this test project's own) is missing, so the mail cannot be written.
            var codigo = Guid.NewGuid();
            // A row with estado 0 stands for a stored message awaiting delivery.
            Ejecutar(@"INSERT INTO shared.mensajeemail (codigo, idaplicacionenvio, ""from"", ""to"", subject, body, fechacreacion, estado)
                       VALUES (@p0, 1, 't10@localhost', 'cliente@localhost', 'T10 Sin buzon', '', now(), 0)", codigo);
            if (Directory.Exists(Buzon))
            {
                Directory.Delete(Buzon, true);
            }

            // The failed write surfaces as an SmtpException, and the row is still updated.
            Assert.ThrowsException<SmtpException>(() => new EnvioSharedAPI().EnviarMensajeEmail(codigo));
            // On failure, estado becomes Error with a non-empty error text, and fechaenvio stays
            // null.
            Assert.AreEqual((short)EstadosEnvioEmail.Error, Ejecutar("SELECT estado FROM shared.mensajeemail WHERE codigo = @p0 AND error <> '' AND fechaenvio IS NULL", codigo));
            // An unknown code raises ApplicationException.
            Assert.ThrowsException<ApplicationException>(() => new EnvioSharedAPI().EnviarMensajeEmail(Guid.NewGuid()));
        }
    }
}
