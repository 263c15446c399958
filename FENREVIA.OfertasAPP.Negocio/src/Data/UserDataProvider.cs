/*
 * Posts a Credenciales object as JSON to OfertasServices/Usuario/ValidarUsuario, using a client
 * from HttpHelper.
 */
using FENREVIA.OfertasAPP.Negocio.Model;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace FENREVIA.OfertasAPP.Negocio.Data
{
    class UserDataProvider
    {
        private const string resourcePrefix = "OfertasServices/Usuario";
        internal async Task<string> GetUser(Credenciales parametro)
        {
            using (HttpClient client = HttpHelper.GetHttpClient())
            {
                HttpResponseMessage response = await client.PostAsync($"{resourcePrefix}/ValidarUsuario", new StringContent(JsonConvert.SerializeObject(parametro), Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    var jsonObject = await response.Content.ReadAsStringAsync();
                    // On success the body must be a quoted JSON string, which is unwrapped to
                    // plain text; an unquoted body fails to parse and throws.
                    return JsonConvert.DeserializeObject<string>(jsonObject);
                }
            }

            return null;
        }
    }
}
