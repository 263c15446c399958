// Stand-in for IIS: the part of the host that lives in the ASP.NET application's domain.
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace FENREVIA.Stubs.ServiceHost
{
    [Serializable]
    public class Resultado
    {
        public int Estado;
        public List<string[]> Cabeceras = new List<string[]>();
        public byte[] Cuerpo;
    }

    public class Aplicacion : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public Resultado Procesar(string metodo, string ruta, string query, string[][] cabeceras, byte[] cuerpo)
        {
            var resultado = new Resultado();
            using (var salida = new MemoryStream())
            {
                using (var escritor = new StreamWriter(salida))
                {
                    var peticion = new Peticion(metodo, ruta, query, cabeceras, cuerpo, escritor, resultado);
                    // Unlike IIS, which can send flushed output early, the whole response goes
                    // back only once the request ends.
                    HttpRuntime.ProcessRequest(peticion);
                    peticion.Terminado.WaitOne();
                    escritor.Flush();
                    resultado.Cuerpo = salida.ToArray();
                }
            }
            return resultado;
        }
    }
}
