/*
 * Posts a mail request for the seeded offer to the running service, then polls the shared database
 * until the stored message is marked sent, and checks its PDF attachment and the .eml file written
 * to DirectorioCorreo.
 */
using FENREVIA.Ofertas.Services.Models;
using FENREVIA.Shared.Negocio.Dominio;
using FENREVIA.Shared.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace FENREVIA.Ofertas.Service.Tests
{
    /// <summary>
    /// Oferta/MailOferta from the started service: the offer's PDF goes into a stored message, which
    /// the mail-sending stand-in sends to the pickup directory and marks sent.
    /// </summary>
    [TestClass]
    public class MailOfertaTest
    {
        [TestMethod]
        public void MailOfertaEnviaElPdfDeLaOferta()
        {
            // The address is unique per run down to milliseconds, so both the polling and the file
            // search find only this run's message.
            var destinatario = string.Format("oferta{0}.{1:HHmmssfff}@prueba.local", DatosPrueba.IdOferta, DateTime.Now);
            var envio = new EnvioMail { IdOferta = DatosPrueba.IdOferta, Articulos = new List<string> { "700111" }, Destinatario = destinatario };

            using (var client = CalculadoraTest.GetHttpClient())
            {
                var contenido = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(envio), Encoding.UTF8, "application/json");
                Assert.AreEqual(HttpStatusCode.OK, client.PostAsync("OfertasServices/Oferta/MailOferta", contenido).Result.StatusCode);
                // An unknown offer id, -1, must give NotFound.
                envio.IdOferta = -1;
                contenido = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(envio), Encoding.UTF8, "application/json");
                Assert.AreEqual(HttpStatusCode.NotFound, client.PostAsync("OfertasServices/Oferta/MailOferta", contenido).Result.StatusCode);
            }

            // The message is stored and sent in the background.
            MensajeEMail mensaje = null;
            // Polls once a second, up to 60 times, and stops once the message exists and is sent;
            // a new context on each pass reads the current rows.
            for (int i = 0; i < 60 && (mensaje == null || mensaje.Estado != (short)EstadosEnvioEmail.Enviado); i++)
            {
                Thread.Sleep(1000);
                using (var db = new FENREVIASharedEntities())
                {
                    mensaje = db.MensajeEMails.Include(m => m.Adjuntos).FirstOrDefault(m => m.To == destinatario);
                }
            }
            Assert.IsNotNull(mensaje, "stored message");
            // When the message was not sent, its Error text becomes the failure message.
            Assert.AreEqual((short)EstadosEnvioEmail.Enviado, mensaje.Estado, mensaje.Error);
            Assert.IsNotNull(mensaje.FechaEnvio);
            // ISO-8859-1 maps each byte to one character, so the PDF's raw bytes can be searched
            // as text.
            var pdf = Encoding.GetEncoding("ISO-8859-1").GetString(mensaje.Adjuntos.Single().Datos);
            StringAssert.StartsWith(pdf, "%PDF");
            StringAssert.Contains(pdf, "IdOferta=" + DatosPrueba.IdOferta);
            // Article 700111 is expected to appear in the PDF as 7-00111.
            StringAssert.Contains(pdf, "Referencia=7-00111");

            // SingleOrDefault fails the test if two .eml files carry this address.
            var correo = Directory.GetFiles(ConfigurationManager.AppSettings["DirectorioCorreo"], "*.eml")
                .Select(File.ReadAllText).SingleOrDefault(t => t.Contains("To: " + destinatario));
            Assert.IsNotNull(correo, "mail file for " + destinatario);
            StringAssert.Contains(correo, ".pdf");
        }
    }
}
