/*
 * Talks to the offer endpoints under OfertasServices/Oferta. Searches and mail requests are POSTed
 * as JSON bodies, while lines and prices are fetched by an id in the path. Results are
 * deserialized with Newtonsoft.Json into the model types. Each call creates and disposes its own
 * HttpClient from HttpHelper, so nothing is shared between calls. The read methods return null,
 * and the mail call returns false, on a non-success status.
 */
using FENREVIA.OfertasAPP.Negocio.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using FENREVIA.Ofertas.Services.Models;

namespace FENREVIA.OfertasAPP.Negocio.Data
{
    class OfertasDataProvider
    {
        private const string resourcePrefix = "OfertasServices/Oferta";
        internal async Task<List<Oferta>> GetOfertas(ParametrosOferta parametro)
        {
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                // ParametrosOferta goes out as {"Cliente":...,"Articulo":...}. With default
                // serializer settings, unset properties are still sent, as null.
                HttpResponseMessage response = await client.PostAsync($"{resourcePrefix}/Ofertas", new StringContent(JsonConvert.SerializeObject(parametro), Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    var jsonObject = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<List<Oferta>>(jsonObject);
                }
            }

            return null;
        }

        internal async Task<List<LineaOferta>> GetLineasOferta(int idOferta)
        {
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                // idOferta 42, for example, requests OfertasServices/Oferta/Lineas/42.
                HttpResponseMessage response = await client.GetAsync($"{resourcePrefix}/Lineas/{idOferta}");
                if (response.IsSuccessStatusCode)
                {
                    string data = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<List<LineaOferta>>(data);
                }
            }

            return null;
        }

        internal async Task<List<KeyValuePair<Int16, decimal>>> GetPreciosLineaOferta(int idLineaOferta)
        {
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                HttpResponseMessage response = await client.GetAsync($"{resourcePrefix}/Precios/{idLineaOferta}");
                if (response.IsSuccessStatusCode)
                {
                    string data = await response.Content.ReadAsStringAsync();
                    // Same shape as the calculator result: a list of Key/Value objects with short
                    // keys and decimal values.
                    return JsonConvert.DeserializeObject<List<KeyValuePair<Int16, decimal>>>(data);
                }
            }

            return null;
        }

        internal async Task<bool> EnviarMail(int idOferta, List<string> articulos, string destinatario)
        {
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                // The three arguments are packed into one EnvioMail, so the service receives a
                // single JSON body with IdOferta, Articulos and Destinatario.
                var parametro = new EnvioMail();
                parametro.IdOferta = idOferta;
                parametro.Articulos = articulos;
                parametro.Destinatario = destinatario;
                HttpResponseMessage response = await client.PostAsync($"{resourcePrefix}/MailOferta", new StringContent(JsonConvert.SerializeObject(parametro), Encoding.UTF8, "application/json"));
                // Only the status code decides the result; any response body is ignored.
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
