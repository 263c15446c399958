using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FENREVIA.Ofertas.Negocio.API;
using FENREVIA.Shared.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Ofertas.Negocio.Tests
{
    /// <summary>
    /// Printing an offer (customer T07C1, business 32701): the PDF, the stamped dates, the ERP tariffs and the mail
    /// with the technical sheets. The test answers the mail and documentation services on the address of its config.
    /// </summary>
    [TestClass]
    public class ImpresionBaseDatosTests : PruebaBaseDatos
    {
        private const string Limpieza = @"DELETE FROM m3.tarifa WHERE cliente = 'T07C1';
            DELETE FROM ofertas.representante WHERE id = 'T07R';
            DELETE FROM shared.mensajeemail WHERE ""to"" LIKE '%t07@prueba.local%';";

        [TestInitialize]
        public void PrepararImpresion()
        {
            Ejecutar(Limpieza);
        }

        [TestCleanup]
        public void LimpiarImpresion()
        {
            Ejecutar(Limpieza);
        }

        [TestMethod]
        public void ImprimirOfertaConFichasTecnicas()
        {
            Ejecutar(@"INSERT INTO ofertas.negocio VALUES (32701, 'T07', false);
                       INSERT INTO ofertas.representante (id, idrepresentante, nombre, email) VALUES ('T07R', 'T07R', 'Rep T07', 'rep.t07@prueba.local');");
            var idOferta = InsertarOferta("T07C1", 32701);
            Ejecutar("UPDATE ofertas.oferta SET idioma = 'es', descripcion = 'Oferta T07', idrepresentante = 'T07R' WHERE idoferta = @p0", idOferta);
            InsertarLinea(idOferta, "6T07A1", 25, 10.5m, 50, 9.5m);
            var cliente = new Cliente { IdCliente = "T07C1", Nombre = "Cliente T07", IdRepresentante = "T07R", Representante = "Rep T07", MailAsistente = "asistente.real@prueba.local" };
            var fichero = Path.Combine(Path.GetTempPath(), "oferta-t07.pdf");
            var api = new OfertaAPI();
            var oferta = api.ObtenerOferta(idOferta);

            using (var servicios = new HttpListener())
            {
                var mensajes = new List<string>();
                servicios.Prefixes.Add("http://127.0.0.1:58407/");
                servicios.Start();
                var atender = Task.Run(() =>
                {
                    // The mail service is asked to send one message; the documentation service answers the sheet.
                    while (mensajes.Count == 0)
                    {
                        var c = servicios.GetContext();
                        var datos = Encoding.ASCII.GetBytes("%PDF-1.4 ficha " + c.Request.Url.AbsolutePath);
                        if (c.Request.HttpMethod == "POST") mensajes.Add(c.Request.Url.AbsolutePath);
                        else c.Response.OutputStream.Write(datos, 0, datos.Length);
                        c.Response.Close();
                    }
                });

                api.ImprimirOferta(oferta, cliente, new Cliente(), null, fichero, true);

                Assert.IsTrue(atender.Wait(60000), "the mail service was not called");
                StringAssert.StartsWith(mensajes.Single(), "/EnvioEmail/");
            }

            var pdf = File.ReadAllText(fichero, Encoding.GetEncoding("ISO-8859-1"));
            StringAssert.Contains(pdf, "IdOferta=" + idOferta);
            StringAssert.Contains(pdf, "ClienteNombre=Cliente T07");
            StringAssert.Contains(pdf, "Representante=Rep T07");
            Assert.IsNotNull(oferta.FechaImpresion);
            Assert.AreEqual(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), oferta.FechaEntrega);
            Assert.AreEqual(oferta.FechaEntrega.Value.AddMonths(7).AddDays(-1), oferta.FechaFinVigencia);

            using (var db = new FENREVIASharedEntities())
            {
                var mensaje = db.MensajeEMails.Include(m => m.Adjuntos).Single(m => m.To.Contains("t07@prueba.local"));
                Assert.AreEqual("rep.t07@prueba.local;asistente.t07@prueba.local", mensaje.To);
                Assert.AreEqual(2, mensaje.Adjuntos.Count);
                StringAssert.StartsWith(Encoding.ASCII.GetString(mensaje.Adjuntos.Single(a => a.Nombre == "oferta-t07.pdf").Datos), "%PDF");
                var ficha = mensaje.Adjuntos.Single(a => a.Nombre.StartsWith("FT_6T07A1_es_"));
                StringAssert.Contains(Encoding.ASCII.GetString(ficha.Datos), "FichaTecnica/6T07A1/es");
            }

            // The ERP save runs in the background too.
            for (int i = 0; i < 30 && !(bool)Ejecutar("SELECT integradam3 FROM ofertas.oferta WHERE idoferta = @p0", idOferta); i++) Thread.Sleep(500);
            Assert.AreEqual(2L, Ejecutar("SELECT count(*) FROM m3.tarifa t JOIN m3.tarifaprecio p ON p.idtarifa = t.idtarifa WHERE t.idoferta = @p0 AND t.tipotarifa = 'OF'", idOferta));
        }
    }
}
