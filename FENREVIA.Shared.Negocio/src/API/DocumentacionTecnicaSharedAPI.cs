/*
 * Downloads the technical data sheet for an article in a given language from the documentation
 * service and returns the raw response bytes.
 */
using FENREVIA.Shared.Common;
using FENREVIA.Shared.Negocio.Datos;
using System.Net;

namespace FENREVIA.Shared.Negocio.API
{
    public class DocumentacionTecnicaSharedAPI
    {
        public byte[] ObtenerFichaTecnica(string articulo, string idioma)
        {
            // The configured base address must end with a slash, because the path is appended
            // directly. For example, article A1 in language es ends with FichaTecnica/A1/es.
            string url = string.Format("{0}Servicios/DocumentacionTecnica/FichaTecnica/{1}/{2}", ConfigurationHelper.GetStringConfiguration("ServicioDocumentacionTecnica") ?? "https://app.documentacion.example/", articulo, idioma);
            using (WebClient wc = new WebClient())
            {
                var token = ConfigurationHelper.GetStringConfiguration("ServiciosAuthToken");
                wc.Credentials = HttpHelper.GetNetworkCredentials(token);
                wc.Headers[HttpRequestHeader.Accept] = "application/json";
                return wc.DownloadData(url);
            }
        }
    }
}
