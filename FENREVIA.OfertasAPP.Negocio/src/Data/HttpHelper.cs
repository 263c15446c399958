/*
 * Builds a new, configured HttpClient for each data-provider call.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using FENREVIA.OfertasAPP.Negocio.Helpers;

namespace FENREVIA.OfertasAPP.Negocio.Data
{
    class HttpHelper
    {
        /// <summary>
        /// Settings are read on every call, so a changed address or credential applies to the next
        /// request. The caller owns the client, and disposing it also disposes this handler.
        /// </summary>
        internal static HttpClient GetHttpClient()
        {
            var handler = new HttpClientHandler()
            {
                Credentials = new NetworkCredential(Settings.ServiceUser, Settings.ServicePassword)
            };
           
            // The base address must end with a slash; otherwise the providers' relative paths
            // replace its last segment instead of being appended to it.
            HttpClient client = new HttpClient(handler)
            {
                BaseAddress = new Uri(Settings.ServiceBaseAddress)
            };

            // clear any default request header accept types
            client.DefaultRequestHeaders.Accept.Clear();

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return client;
        }
    }
}
