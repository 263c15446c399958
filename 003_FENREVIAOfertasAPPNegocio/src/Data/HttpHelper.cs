using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace FENREVIA.OfertasAPP.Negocio.Data
{
    class HttpHelper
    {
        internal static HttpClient GetHttpClient()
        {
            string user = "webservice"; string pwd = "<password>";
            var handler = new HttpClientHandler()
            {
                Credentials = new NetworkCredential(user, pwd)
            };
           
            HttpClient client = new HttpClient(handler)
            {
                BaseAddress = new Uri("https://app.offers-service.example")
            };

            // clear any default request header accept types
            client.DefaultRequestHeaders.Accept.Clear();

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return client;
        }
    }
}
