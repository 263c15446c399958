/*
 * Fetches master lists under OfertasServices/Maestros as JSON string arrays. Each method opens its
 * own client from HttpHelper, issues a GET and deserializes the body on success. Any other status
 * returns null, and exceptions are left to the caller.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using FENREVIA.OfertasAPP.Negocio.Model;
using Newtonsoft.Json;

namespace FENREVIA.OfertasAPP.Negocio.Data
{
    class MaestrosDataProvider
    {
        private const string resourcePrefix = "OfertasServices/Maestros";
        internal async Task<List<string>>GetArticulos()
        {
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                HttpResponseMessage response = await client.GetAsync($"{resourcePrefix}/Articulos");
                if (response.IsSuccessStatusCode)
                {
                    string data = await response.Content.ReadAsStringAsync();
                    // The body must be a JSON array of strings, so ["A1","B2"] yields a list of
                    // two items.
                    return JsonConvert.DeserializeObject<List<string>>(data);
                }
            }

            return null;
        }

        internal async Task<List<string>> GetClientes()
        {
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                // Same flow as GetArticulos, aimed at the Clientes resource.
                HttpResponseMessage response = await client.GetAsync($"{resourcePrefix}/Clientes");
                if (response.IsSuccessStatusCode)
                {
                    string data = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<List<string>>(data);
                }
            }

            return null;
        }
    }
}
