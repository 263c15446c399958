/*
 * Calls each route of the running service once over HTTP and checks the answer against the rows
 * DatosPrueba seeds: sign-in, price calculation, masters, offers, lines and prices. Llamar sends
 * the request and Leer adds the OK check and the JSON reading, so a test that expects an error
 * status uses Llamar directly.
 */
using FENREVIA.Ofertas.Services.Models;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace FENREVIA.Ofertas.Service.Tests
{
    /// <summary>
    /// One call per route of the service, against the host started by .ci/run, on DatosPrueba's data.
    /// </summary>
    [TestClass]
    public class RutasTest
    {
        /// <summary>
        /// Sends a GET when there is no body and otherwise POSTs the body as JSON, blocking on
        /// Result for the response.
        /// </summary>
        private static HttpResponseMessage Llamar(string ruta, object cuerpo = null)
        {
            using (var client = CalculadoraTest.GetHttpClient())
            {
                return cuerpo == null
                    ? client.GetAsync("OfertasServices/" + ruta).Result
                    : client.PostAsync("OfertasServices/" + ruta, new StringContent(JsonConvert.SerializeObject(cuerpo), System.Text.Encoding.UTF8, "application/json")).Result;
            }
        }

        private static T Leer<T>(string ruta, object cuerpo = null)
        {
            var respuesta = Llamar(ruta, cuerpo);
            // The route becomes the failure message, naming the call that did not return OK.
            Assert.AreEqual(HttpStatusCode.OK, respuesta.StatusCode, ruta);
            return JsonConvert.DeserializeObject<T>(respuesta.Content.ReadAsStringAsync().Result);
        }

        [TestMethod]
        public void ValidarUsuario()
        {
            // The right password returns the display name from the sign-in file; a wrong one gives
            // NotFound.
            Assert.AreEqual(DatosPrueba.NombreUsuario, Leer<string>("Usuario/ValidarUsuario", new Credenciales { Usuario = DatosPrueba.Usuario, Password = DatosPrueba.Password }));
            Assert.AreEqual(HttpStatusCode.NotFound, Llamar("Usuario/ValidarUsuario", new Credenciales { Usuario = DatosPrueba.Usuario, Password = "otra" }).StatusCode);
        }

        [TestMethod]
        public void CalcularPorCosteSinArticulo()
        {
            // An empty article with Coste 2 prices from the given cost: each expected value is the
            // seeded price minus 1.05 plus 2, e.g. 13.070515 − 1.05 + 2 = 14.020515.
            var parametros = new ParametrosCalculo { IdArticulo = "", IdNegocio = 1, IdAplicacion = 2, IdPolimero = 1, Moneda = "EUR", MonedaValorCambio = 1, Coste = 2m };
            var precios = Leer<List<KeyValuePair<short, decimal>>>("Calculadora/Calcular", parametros);
            CollectionAssert.AreEqual(DatosPrueba.PreciosRecomendados.Select(p => p - DatosPrueba.CosteArticulo + 2m).ToList(), precios.Select(p => p.Value).ToList());
        }

        [TestMethod]
        public void Negocios()
        {
            // Plásticos is the description PrepararM3 gives business 1.
            Assert.IsTrue(Leer<List<Services.Models.Negocio>>("Calculadora/Negocios").Any(n => n.IdNegocio == 1 && n.Descripcion == "Plásticos"));
        }

        [TestMethod]
        public void Polimeros()
        {
            Assert.IsTrue(Leer<List<Polimero>>("Calculadora/Polimeros").Any(p => p.IdPolimero == 1 && p.Descripcion == "PE"));
        }

        [TestMethod]
        public void AplicacionesDelNegocio()
        {
            var aplicaciones = Leer<List<Aplicacion>>("Calculadora/Aplicaciones/1");
            Assert.IsTrue(aplicaciones.Any(a => a.IdAplicacion == 2 && a.Descripcion == "Inyección"));
            // Checks that the route filters by business: no application of another business comes
            // back.
            Assert.IsTrue(aplicaciones.All(a => a.IdNegocio == 1));
        }

        [TestMethod]
        public void Divisas()
        {
            Assert.AreEqual(1.1m, Leer<List<Moneda>>("Calculadora/Divisas").Single(m => m.Divisa == "USD").ValorCambio);
        }

        [TestMethod]
        public void Encurso()
        {
            var datos = Leer<JObject>("Calculadora/Encurso");
            // Expects the value under Recomendado keyed "25" to be 13.070515 − 1.05 + 1 =
            // 13.020515.
            Assert.AreEqual(DatosPrueba.PreciosRecomendados[0] - DatosPrueba.CosteArticulo + 1m, datos["Recomendado"]["25"].Value<decimal>());
        }

        [TestMethod]
        public void Articulos()
        {
            CollectionAssert.Contains(Leer<List<string>>("Maestros/Articulos"), "700111");
        }

        [TestMethod]
        public void ClientesSinGruposNiBajas()
        {
            // C0801 must appear; G0801 and the state-95 customer C0899 must not.
            var clientes = Leer<List<string>>("Maestros/Clientes");
            CollectionAssert.Contains(clientes, "C0801");
            CollectionAssert.DoesNotContain(clientes, "G0801");
            CollectionAssert.DoesNotContain(clientes, "C0899");
        }

        [TestMethod]
        public void OfertasPorClienteOArticulo()
        {
            Assert.IsTrue(Leer<JArray>("Oferta/Ofertas", new ParametrosOferta { Cliente = "C0801" }).Any(o => (int)o["IdOferta"] == DatosPrueba.IdOferta));
            // When searching by article, the row's Cliente holds the customer's name, Cliente 801,
            // not its id.
            Assert.IsTrue(Leer<JArray>("Oferta/Ofertas", new ParametrosOferta { Articulo = "700111" }).Any(o => (int)o["IdOferta"] == DatosPrueba.IdOferta && (string)o["Cliente"] == "Cliente 801"));
        }

        [TestMethod]
        public void LineasDeLaOferta()
        {
            // Single, because the seeded offer has exactly one line.
            var linea = Leer<JArray>("Oferta/Lineas/" + DatosPrueba.IdOferta).Single();
            Assert.AreEqual(DatosPrueba.IdLinea, (int)linea["IdLineaOferta"]);
            Assert.AreEqual("700111", (string)linea["Articulo"]);
        }

        [TestMethod]
        public void PreciosDeLaLinea()
        {
            var precios = Leer<List<KeyValuePair<short, decimal>>>("Oferta/Precios/" + DatosPrueba.IdLinea);
            // Expects tier 25 before 50, the reverse of the order in which DatosPrueba adds them.
            CollectionAssert.AreEqual(new List<KeyValuePair<short, decimal>> { new KeyValuePair<short, decimal>(25, 10.5m), new KeyValuePair<short, decimal>(50, 9.5m) }, precios);
            // An unknown line id, -1, gives NotFound.
            Assert.AreEqual(HttpStatusCode.NotFound, Llamar("Oferta/Precios/-1").StatusCode);
        }
    }
}
