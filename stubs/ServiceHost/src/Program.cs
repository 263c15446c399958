// Stand-in for IIS (a host program, not rebuilt): serves one ASP.NET application folder under a
// virtual path on 127.0.0.1. Each HTTP request from an HttpListener is handed to ASP.NET's
// HttpRuntime through a SimpleWorkerRequest in the application's own domain.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Hosting;

namespace FENREVIA.Stubs.ServiceHost
{
    public static class Program
    {
        /// <summary>
        /// ServiceHost.exe PORT [APP_FOLDER] [VIRTUAL_PATH]; by default the web service folder
        /// beside stubs/ under /OfertasServices.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ServiceHost.exe PORT [APP_FOLDER] [VIRTUAL_PATH]");
                return 2;
            }
            var puerto = int.Parse(args[0]);
            var raiz = Path.GetFullPath(args.Length > 1 ? args[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../FENREVIA.Ofertas.Services"));
            var rutaVirtual = args.Length > 2 ? args[2] : "/OfertasServices";

            // ASP.NET loads the host type in the application's domain, from the application's bin.
            var propio = Assembly.GetExecutingAssembly().Location;
            File.Copy(propio, Path.Combine(raiz, "bin", Path.GetFileName(propio)), true);

            var aplicacion = (Aplicacion)ApplicationHost.CreateApplicationHost(typeof(Aplicacion), rutaVirtual, raiz);

            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", puerto));
            listener.Start();
            Console.WriteLine("Serving {0} at http://127.0.0.1:{1}{2}/", raiz, puerto, rutaVirtual);

            while (true)
            {
                var contexto = listener.GetContext();
                Task.Run(() => Atender(aplicacion, contexto));
            }
        }

        private static void Atender(Aplicacion aplicacion, HttpListenerContext contexto)
        {
            var peticion = contexto.Request;
            var respuesta = contexto.Response;
            try
            {
                byte[] cuerpo;
                using (var memoria = new MemoryStream())
                {
                    peticion.InputStream.CopyTo(memoria);
                    cuerpo = memoria.ToArray();
                }
                var cabeceras = peticion.Headers.AllKeys.Select(k => new[] { k, peticion.Headers[k] }).ToArray();
                var query = peticion.Url.Query.TrimStart('?');

                var resultado = aplicacion.Procesar(peticion.HttpMethod, peticion.Url.AbsolutePath, query, cabeceras, cuerpo);

                respuesta.StatusCode = resultado.Estado;
                foreach (var cabecera in resultado.Cabeceras)
                {
                    if (string.Equals(cabecera[0], "Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
                    if (string.Equals(cabecera[0], "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        respuesta.ContentType = cabecera[1];
                        continue;
                    }
                    respuesta.AddHeader(cabecera[0], cabecera[1]);
                }
                // The length of the whole buffered body replaces the Content-Length that ASP.NET
                // sent, which is skipped above, so no response goes out chunked, as a flushed one
                // can from IIS.
                respuesta.ContentLength64 = resultado.Cuerpo.Length;
                respuesta.OutputStream.Write(resultado.Cuerpo, 0, resultado.Cuerpo.Length);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                respuesta.StatusCode = 500;
            }
            finally
            {
                respuesta.Close();
            }
        }
    }
}
