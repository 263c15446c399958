// Stand-in for IIS: one HTTP request as ASP.NET's worker request, with method, path, query,
// headers and body in, and status, headers and body out.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace FENREVIA.Stubs.ServiceHost
{
    internal class Peticion : SimpleWorkerRequest
    {
        private readonly string _metodo;
        private readonly string _ruta;
        private readonly string[][] _cabeceras;
        private readonly byte[] _cuerpo;
        private readonly Resultado _resultado;
        private readonly TextWriter _salida;

        public readonly ManualResetEvent Terminado = new ManualResetEvent(false);

        public Peticion(string metodo, string ruta, string query, string[][] cabeceras, byte[] cuerpo, TextWriter salida, Resultado resultado)
            : base(ruta.Substring(HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/').Length).TrimStart('/'), query, salida)
        {
            _metodo = metodo;
            _ruta = ruta;
            _cabeceras = cabeceras;
            _cuerpo = cuerpo;
            _salida = salida;
            _resultado = resultado;
        }

        public override string GetHttpVerbName() { return _metodo; }

        public override string GetUriPath() { return _ruta; }

        public override string GetRawUrl()
        {
            var query = GetQueryString();
            return string.IsNullOrEmpty(query) ? _ruta : _ruta + "?" + query;
        }

        public override string GetKnownRequestHeader(int index)
        {
            return Cabecera(GetKnownRequestHeaderName(index));
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return Cabecera(name);
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            return _cabeceras.Where(c => GetKnownRequestHeaderIndex(c[0]) < 0).ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return _cuerpo; }

        public override int GetPreloadedEntityBodyLength() { return _cuerpo.Length; }

        public override bool IsEntireEntityBodyIsPreloaded() { return true; }

        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        /// <summary>
        /// The status description is dropped, so HttpListener later sends its own default phrase
        /// for the code, unlike IIS, which sends the one ASP.NET sets.
        /// </summary>
        public override void SendStatus(int statusCode, string statusDescription)
        {
            _resultado.Estado = statusCode;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            _resultado.Cabeceras.Add(new[] { GetKnownResponseHeaderName(index), value });
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            _resultado.Cabeceras.Add(new[] { name, value });
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _salida.Flush();
            ((StreamWriter)_salida).BaseStream.Write(data, 0, length);
        }

        public override void EndOfRequest()
        {
            Terminado.Set();
        }

        private string Cabecera(string nombre)
        {
            return _cabeceras.Where(c => string.Equals(c[0], nombre, StringComparison.OrdinalIgnoreCase)).Select(c => c[1]).FirstOrDefault();
        }
    }
}
