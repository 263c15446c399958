// Stand-in for the two services the offers library calls and that are not in the repository: the
// mail-sending service (POST EnvioEmail/{id} sends a stored message) and the technical-documentation
// service (GET Servicios/DocumentacionTecnica/FichaTecnica/{articulo}/{idioma} answers the sheet's
// PDF). Each hands on to the project's own business code; it listens on 127.0.0.1 only.
using System;
using System.Net;
using System.Text.RegularExpressions;
using FENREVIA.DT.Negocio.Dominio;
using FENREVIA.Shared.Negocio.API;

namespace FENREVIA.Stubs.ServiciosExternos
{
    public static class Program
    {
        private static readonly Regex RutaEnvio = new Regex("^/EnvioEmail/([0-9a-fA-F-]{36})/?$");
        private static readonly Regex RutaFichaTecnica = new Regex("^/Servicios/DocumentacionTecnica/FichaTecnica/([^/]+)/([^/]+)/?$");

        /// <summary>
        /// ServiciosExternos.exe PORT
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ServiciosExternos.exe PORT");
                return 2;
            }
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", int.Parse(args[0])));
            listener.Start();
            Console.WriteLine("Mail and documentation services at http://127.0.0.1:{0}/", args[0]);
            while (true)
            {
                // Requests are served one at a time on this thread.
                Atender(listener.GetContext());
            }
        }

        private static void Atender(HttpListenerContext contexto)
        {
            var ruta = Uri.UnescapeDataString(contexto.Request.Url.AbsolutePath);
            var respuesta = contexto.Response;
            try
            {
                var envio = RutaEnvio.Match(ruta);
                var ficha = RutaFichaTecnica.Match(ruta);
                // A matching path with another method gets 404, not 405.
                if (envio.Success && contexto.Request.HttpMethod == "POST")
                {
                    new EnvioSharedAPI().EnviarMensajeEmail(Guid.Parse(envio.Groups[1].Value));
                    respuesta.StatusCode = 200;
                }
                else if (ficha.Success && contexto.Request.HttpMethod == "GET")
                {
                    string nombre;
                    var pdf = new DocumentacionTecnicaAPI().GenerarReportFichaTecnica(ficha.Groups[1].Value, ficha.Groups[2].Value, true, out nombre);
                    respuesta.ContentType = "application/pdf";
                    respuesta.AddHeader("Content-Disposition", "attachment; filename=\"" + nombre + "\"");
                    respuesta.OutputStream.Write(pdf, 0, pdf.Length);
                }
                else
                {
                    respuesta.StatusCode = 404;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("{0} {1}: {2}", contexto.Request.HttpMethod, ruta, ex);
                respuesta.StatusCode = 500;
            }
            finally
            {
                respuesta.Close();
            }
        }
    }
}
