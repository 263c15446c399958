/*
 * Calls the calculator endpoints under OfertasServices/Calculadora with a client from HttpHelper,
 * which carries the service credentials and base address. Every method follows one pattern: send
 * the request, and on a success status read the body as text and deserialize it with
 * Newtonsoft.Json into the requested type. Otherwise it leaves the using block and returns null.
 * Network and deserialization exceptions are not caught here and reach the caller.
 */
using FENREVIA.OfertasAPP.Negocio.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace FENREVIA.OfertasAPP.Negocio.Data
{
    class CalculadoraDataProvider
    {
        /// <summary>
        /// Relative path resolved against the client's BaseAddress; it has no leading slash, so it
        /// is appended to the base path instead of replacing it.
        /// </summary>
        private const string resourcePrefix = "OfertasServices/Calculadora";
        internal async Task<List<KeyValuePair<Int16, decimal>>> GetPrecio(ParametrosCalculoPrecio parametro)
        {
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                // The parameters travel as a UTF-8 JSON body whose property names match
                // ParametrosCalculoPrecio exactly as declared.
                var param = new StringContent(JsonConvert.SerializeObject(parametro), Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync($"{resourcePrefix}/Calcular", param);
                if (response.IsSuccessStatusCode)
                {
                    var jsonObject = await response.Content.ReadAsStringAsync();
                    // Newtonsoft reads each KeyValuePair as an object with Key and Value, so
                    // [{"Key":1,"Value":2.5}] gives one pair (1, 2.5m).
                    return JsonConvert.DeserializeObject<List<KeyValuePair<Int16, decimal>>>(jsonObject);
                }
            }

            // Reached only when the status was not a success; by this point the client and its
            // handler are already disposed.
            return null;
        }

        internal async Task<List<Model.Negocio>> GetNegocios()
        {
            
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                HttpResponseMessage response = await client.GetAsync($"{resourcePrefix}/Negocios");
                if (response.IsSuccessStatusCode)
                {
                    string data = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<List<Model.Negocio>>(data);
                }
            }

            return null;
        }

        internal async Task<List<Polimero>> GetPolimeros()
        {
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                HttpResponseMessage response = await client.GetAsync($"{resourcePrefix}/Polimeros");
                if (response.IsSuccessStatusCode)
                {
                    string data = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<List<Polimero>>(data);
                }
            }

            return null;
        }

        internal async Task<List<Aplicacion>> GetAplicaciones(Int16 idNegocio)
        {
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                // The short id is formatted into the path, so idNegocio 3 requests
                // OfertasServices/Calculadora/Aplicaciones/3.
                HttpResponseMessage response = await client.GetAsync($"{resourcePrefix}/Aplicaciones/{idNegocio}");
                if (response.IsSuccessStatusCode)
                {
                    string data = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<List<Aplicacion>>(data);
                }
            }

            return null;
        }

        internal async Task<List<Moneda>> GetDivisas()
        {
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                // The body must be a JSON array of Moneda objects; a missing ValorCambio stays
                // null because that property is nullable.
                HttpResponseMessage response = await client.GetAsync($"{resourcePrefix}/Divisas");
                if (response.IsSuccessStatusCode)
                {
                    string data = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<List<Moneda>>(data);
                }
            }

            return null;
        }
    }
}
