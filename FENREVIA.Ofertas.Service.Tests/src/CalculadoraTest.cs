/*
 * Posts a fixed set of calculation parameters to the Calculadora service over HTTP and checks that
 * the returned price list matches a hard-coded one. The test builds the parameters, runs the async
 * post and blocks on it, then compares ordered key/value pairs; GetHttpClient supplies the
 * configured, credentialed client.
 */
using FENREVIA.Ofertas.Services.Models;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace FENREVIA.Ofertas.Service.Tests
{
    [TestClass]
    public class CalculadoraTest
    {
        [TestMethod]
        public void Post_referencia_con_HttpClient()
        {
            // Expected response in order: ten Int16 keys, all within Int16 range up to 20000, each
            // paired with a decimal price; CollectionAssert.AreEqual compares position by
            // position, so order matters.
            var critetio = new List<KeyValuePair<Int16, decimal>>();
            critetio.Add(new KeyValuePair<Int16, decimal>(25, 13.070515m));
            critetio.Add(new KeyValuePair<Int16, decimal>(50, 8.580515m));
            critetio.Add(new KeyValuePair<Int16, decimal>(100, 5.750515m));
            critetio.Add(new KeyValuePair<Int16, decimal>(200, 4.920515m));
            critetio.Add(new KeyValuePair<Int16, decimal>(500, 4.240515m));
            critetio.Add(new KeyValuePair<Int16, decimal>(1000, 3.730515m));
            critetio.Add(new KeyValuePair<Int16, decimal>(2000, 3.380515m));
            critetio.Add(new KeyValuePair<Int16, decimal>(5000, 3.100515m));
            critetio.Add(new KeyValuePair<Int16, decimal>(10000, 2.950515m));
            critetio.Add(new KeyValuePair<Int16, decimal>(20000, 2.850515m));

            var parametro = CrearParametro();

            var task = RunPostReferenciaHttpClientAsync(parametro);
            // Wait blocks the synchronous test until the request finishes; an exception thrown
            // inside the task surfaces here wrapped in an AggregateException.
            task.Wait();
            var result = task.Result;

            CollectionAssert.AreEqual(critetio, result, "Los precios son validos");
        }

        private ParametrosCalculo CrearParametro()
        {
            // These values are serialized as-is into the request body, so changing any of them
            // changes what the service is asked to calculate.
            ParametrosCalculo parametro = new ParametrosCalculo();
            parametro.IdArticulo = "700111";
            parametro.IdAplicacion = 2;
            parametro.IdPolimero = 1;
            parametro.IdNegocio = 1;
            parametro.Moneda = "EUR";
            parametro.MonedaValorCambio = 1;

            return parametro;
        }

        private static async Task<List<KeyValuePair<Int16, decimal>>> RunPostReferenciaHttpClientAsync(ParametrosCalculo parametros)
        {
            // Starts empty so a non-success status returns an empty list, which then fails the
            // comparison in the test instead of throwing here.
            var result = new List<KeyValuePair<Int16, decimal>>();
            using (var client = GetHttpClient())
            {
                var param = new StringContent(JsonConvert.SerializeObject(parametros), System.Text.Encoding.UTF8, "application/json");
                // The relative path is resolved against BaseAddress; if the configured URL lacks a
                // trailing slash, its last segment is replaced.
                HttpResponseMessage response = await client.PostAsync("OfertasServices/Calculadora/Calcular", param);
                if (response.IsSuccessStatusCode)
                {
                    var stringResult = await response.Content.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<List<KeyValuePair<Int16, decimal>>>(stringResult);
                }
            }

            return result;
        }

        public static HttpClient GetHttpClient()
        {
            HttpClientHandler handler = new HttpClientHandler { Credentials = new System.Net.NetworkCredential("webservice", "<PASSWORD>") };
            HttpClient client = new HttpClient(handler);
            // The Uri constructor throws on null, so a missing UrlServicio app setting fails here.
            client.BaseAddress = new Uri(System.Configuration.ConfigurationManager.AppSettings["UrlServicio"]);
            client.DefaultRequestHeaders.Accept.Clear();
            // Asks for JSON, the format the caller deserializes.
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return client;
        }

    }
}
