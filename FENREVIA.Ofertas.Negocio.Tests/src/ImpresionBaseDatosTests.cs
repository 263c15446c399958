/*
 * Prints an offer and a tariff query, and raises tariff prices, against the offers database. Each
 * run is checked through the PDF text written to a temp file, the mail stored in the shared
 * database and the ERP tariff rows. AtenderServicios stands in for the mail and documentation
 * services on a local port until a POST reaches them; technical sheets are answered with bytes
 * that contain their request path. Business 32701 and its offer fall under the base cleanup
 * (idnegocio >= 32001). The T07 customers, representative, delivery condition, tariffs and mails
 * are removed by this class's own cleanup before and after each test.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using FENREVIA.Ofertas.Negocio.API;
using FENREVIA.Ofertas.Negocio.Modelo;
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

        private const string Limpieza = @"DELETE FROM m3.tarifa WHERE cliente IN ('T07C1', 'T07C2');
            DELETE FROM ofertas.incrementoprecio WHERE cliente = 'T07C2';
            DELETE FROM shared.cliente WHERE idcliente = 'T07C2';
            DELETE FROM ofertas.representante WHERE id = 'T07R';
            DELETE FROM ofertas.condicionentrega WHERE idcondicionentrega = 'T07E';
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
            // The delivery condition has an English and a Spanish text; the offer language decides
            // which one is printed.
            Ejecutar(@"INSERT INTO ofertas.negocio VALUES (32701, 'T07', false);
                       INSERT INTO ofertas.representante (id, idrepresentante, nombre, email) VALUES ('T07R', 'T07R', 'Rep T07', 'rep.t07@prueba.local');
                       INSERT INTO ofertas.condicionentrega VALUES ('T07E', 'EN', 'T07 delivery'), ('T07E', 'ES', 'T07 entrega');");
            var idOferta = InsertarOferta("T07C1", 32701);
            // Language 'es' makes the PDF carry "T07 entrega" and the technical sheet be requested
            // in Spanish.
            Ejecutar("UPDATE ofertas.oferta SET idioma = 'es', descripcion = 'Oferta T07', idrepresentante = 'T07R', idcondicionentrega = 'T07E' WHERE idoferta = @p0", idOferta);
            // Two priced tiers (25 at 10.5, 50 at 9.5), which later become the two ERP tariff
            // price rows.
            InsertarLinea(idOferta, "6T07A1", 25, 10.5m, 50, 9.5m);
            var cliente = new Cliente { IdCliente = "T07C1", Nombre = "Cliente T07", IdRepresentante = "T07R", Representante = "Rep T07", MailAsistente = "asistente.real@prueba.local" };
            var fichero = Path.Combine(Path.GetTempPath(), "oferta-t07.pdf");
            var api = new OfertaAPI();
            var oferta = api.ObtenerOferta(idOferta);

            // Printing must end with a POST to the mail service; the wait times out after 60
            // seconds.
            var llamadas = AtenderServicios(() => api.ImprimirOferta(oferta, cliente, new Cliente(), null, fichero, true));
            StringAssert.StartsWith(llamadas.Last(), "POST /EnvioEmail/");

            // The printed file is read as ISO-8859-1 text so that its Name=value fields can be
            // matched.
            var pdf = File.ReadAllText(fichero, Encoding.GetEncoding("ISO-8859-1"));
            StringAssert.Contains(pdf, "IdOferta=" + idOferta);
            StringAssert.Contains(pdf, "ClienteNombre=Cliente T07");
            StringAssert.Contains(pdf, "Representante=Rep T07");
            StringAssert.Contains(pdf, "CondicionEntrega=T07 entrega");
            Assert.IsNotNull(oferta.FechaImpresion);
            // The delivery date is stamped as the first day of the current month.
            Assert.AreEqual(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), oferta.FechaEntrega);
            // The validity ends 7 months after the delivery date, less one day. For example, 1
            // March gives 1 October minus a day, which is 30 September.
            Assert.AreEqual(oferta.FechaEntrega.Value.AddMonths(7).AddDays(-1), oferta.FechaFinVigencia);

            using (var db = new FENREVIASharedEntities())
            {
                // The stored mail goes to the representative and to asistente.t07, not to the
                // MailAsistente given on the Cliente object.
                var mensaje = db.MensajeEMails.Include(m => m.Adjuntos).Single(m => m.To.Contains("t07@prueba.local"));
                Assert.AreEqual("rep.t07@prueba.local;asistente.t07@prueba.local", mensaje.To);
                // Two attachments: the printed PDF and one technical sheet per article line.
                Assert.AreEqual(2, mensaje.Adjuntos.Count);
                StringAssert.StartsWith(Encoding.ASCII.GetString(mensaje.Adjuntos.Single(a => a.Nombre == "oferta-t07.pdf").Datos), "%PDF");
                // The sheet's bytes are the fake service's answer, so they name the path it was
                // fetched from: FichaTecnica/article/language.
                var ficha = mensaje.Adjuntos.Single(a => a.Nombre.StartsWith("FT_6T07A1_es_"));
                StringAssert.Contains(Encoding.ASCII.GetString(ficha.Datos), "FichaTecnica/6T07A1/es");
            }

            // The ERP save runs in the background too.
            for (int i = 0; i < 30 && !(bool)Ejecutar("SELECT integradam3 FROM ofertas.oferta WHERE idoferta = @p0", idOferta); i++) Thread.Sleep(500);
            // Polls for up to 30 x 500 ms until integradam3 is set. One OF tariff price row is
            // then expected per priced tier of the line.
            Assert.AreEqual(2L, Ejecutar("SELECT count(*) FROM m3.tarifa t JOIN m3.tarifaprecio p ON p.idtarifa = t.idtarifa WHERE t.idoferta = @p0 AND t.tipotarifa = 'OF'", idOferta));
        }
    

        [TestMethod]
        public void ImprimirTarifasEIncrementarPrecios()
        {
            // Tariff '01' for T07C2 runs from 10 days ago to 100 days ahead, with 4.25 at tier 25
            // and 3.75 at tier 50.
            Ejecutar(@"INSERT INTO shared.cliente (idcliente, nombre, idrepresentante) VALUES ('T07C2', 'Cliente T07 Dos', 'T07R');
                       INSERT INTO ofertas.representante (id, idrepresentante, nombre, email) VALUES ('T07R', 'T07R', 'Rep T07', 'rep.t07@prueba.local');
                       WITH t AS (INSERT INTO m3.tarifa (tipotarifa, cliente, idarticulo, moneda, fechainicio, fechafin)
                                  VALUES ('01', 'T07C2', '6T07A2', 'EUR', current_date - 10, current_date + 100) RETURNING idtarifa)
                       INSERT INTO m3.tarifaprecio SELECT idtarifa, e, v FROM t, (VALUES (25, 4.25), (50, 3.75)) p(e, v);");
            var api = new TarifaAPI();
            // An empty list of allowed assistants is passed along with the customer filter.
            var filtro = new FiltroConsultaTarifas { Cliente = "T07C2", AsistentesPermitidas = new List<string>() };
            var tarifas = api.ConsultarTarifas(filtro);
            var fichero = Path.Combine(Path.GetTempPath(), "tarifas-t07.pdf");

            // Prints the query result to a PDF file; the column named "5" is passed by its
            // ordinal.
            api.ImprimirConsultaTarifa(tarifas, tarifas.Columns["5"].Ordinal, filtro, fichero, true, false, "es");

            var pdf = File.ReadAllText(fichero, Encoding.GetEncoding("ISO-8859-1"));
            StringAssert.Contains(pdf, "ClienteDescripcion=Cliente T07 Dos;");
            StringAssert.Contains(pdf, "Articulo=6T07A2");
            // The two tier prices print as Precio1 and Precio2, in tier order.
            StringAssert.Contains(pdf, "Precio1=4.25");
            StringAssert.Contains(pdf, "Precio2=3.75");

            // The increase: the tariff's row with its prices raised, each price followed by its VA column.
            var incremento = new System.Data.DataTable();
            // The table has the columns IncrementarPrecios reads: text descriptors, the validity
            // dates, the cost, and each tier followed by its VA column.
            foreach (var c in new[] { "Moneda", "GrupoCliente", "GrupoClienteDescripcion", "Cliente", "ClienteDescripcion", "ClienteFinal", "ClienteFinalDescripcion", "IdArticulo", "ArticuloDescripcion" })
                incremento.Columns.Add(c);
            incremento.Columns.Add("FechaInicio", typeof(DateTime));
            incremento.Columns.Add("FechaFin", typeof(DateTime));
            incremento.Columns.Add("Coste", typeof(decimal));
            foreach (var c in new[] { "25", "VA25", "50", "VA50" })
                incremento.Columns.Add(c, typeof(decimal));
            // Cost 2 with raised prices 4.5 and 4; each VA here is price minus cost (4.5 - 2 =
            // 2.5, 4 - 2 = 2).
            incremento.Rows.Add("EUR", "", "", "T07C2", "Cliente T07 Dos", "", "", "6T07A2", "Articulo T07", DateTime.Today.AddDays(-10), DateTime.Today.AddDays(100), 2m, 4.5m, 2.5m, 4m, 2m);
            var cliente = new Cliente { IdCliente = "T07C2", Nombre = "Cliente T07 Dos", IdRepresentante = "T07R" };
            fichero = Path.Combine(Path.GetTempPath(), "incremento-t07.pdf");

            // The new prices take effect from tomorrow for one year. The first price column is
            // passed by the ordinal of "25", and the mail service is stood in for during the run.
            AtenderServicios(() => api.IncrementarPrecios(incremento, cliente, DateTime.Today.AddDays(1), DateTime.Today.AddYears(1), incremento.Columns["25"].Ordinal, fichero, "es"));

            pdf = File.ReadAllText(fichero, Encoding.GetEncoding("ISO-8859-1"));
            StringAssert.Contains(pdf, "Report: crDocIncrementoPrecios");
            StringAssert.Contains(pdf, "Precio1=4.5");
            // A new tariff linked to the increase must hold the raised 4.5 at tier 25.
            Assert.AreEqual(4.5m, Ejecutar(@"SELECT p.valor FROM m3.tarifa t JOIN m3.tarifaprecio p ON p.idtarifa = t.idtarifa
                                             WHERE t.cliente = 'T07C2' AND t.idincrementoprecios IS NOT NULL AND p.escaladokg = 25"));
            using (var db = new FENREVIASharedEntities())
            {
                // The increase mail goes to the same two recipients, with the increase PDF as its
                // only attachment.
                var mensaje = db.MensajeEMails.Include(m => m.Adjuntos).Single(m => m.To.Contains("t07@prueba.local"));
                Assert.AreEqual("rep.t07@prueba.local;asistente.t07@prueba.local", mensaje.To);
                Assert.AreEqual("incremento-t07.pdf", mensaje.Adjuntos.Single().Nombre);
            }
        }
    }
}
