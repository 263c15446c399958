using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Npgsql;

namespace FENREVIA.OfertasApp.Tests
{
    /// <summary>
    /// The data the screens read through the service, put in once and kept (each insert is skipped when
    /// the row is there). Keys of their own: businesses 30901 "T09 Plásticos" (application 30901 "T09
    /// Tubo", with a calculation: minimum cost + 0.5, recommended cost + 1) and 30902 "T09 Fibras"
    /// (application 30902 "T09 Hilo"), polymer 30901, currency T09 at 2, customer T09C1, article 9T09A1
    /// (cost at plant 007: 2 × 1.5 plus 5% = 3.15) and 9T09A2, an offer of T09C1 with a line of each
    /// (9T09A1 priced 7.50 at 25 kg and 7.25 at 50 kg; 9T09A2 unpriced), and the sign-in user prueba009.
    /// Businesses from 32001 are not used: 006's tests delete those.
    /// </summary>
    [TestClass]
    public static class DatosServicio
    {
        public const string Usuario = "prueba009", Password = "clave-009";

        private const string Datos = @"
SELECT pg_advisory_xact_lock(30901);
INSERT INTO ofertas.negocio VALUES (30901, 'T09 Plásticos', false), (30902, 'T09 Fibras', false) ON CONFLICT DO NOTHING;
INSERT INTO ofertas.polimero VALUES (30901, 'T09 PE') ON CONFLICT DO NOTHING;
INSERT INTO ofertas.aplicacion (idaplicacion, idnegocio, descripcion, esarticulopulverizado)
  VALUES (30901, 30901, 'T09 Tubo', false), (30902, 30902, 'T09 Hilo', false) ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('ofertas.aplicacion', 'idaplicacion'), (SELECT max(idaplicacion) FROM ofertas.aplicacion));
INSERT INTO ofertas.calculo (idnegocio) SELECT 30901 WHERE NOT EXISTS (SELECT 1 FROM ofertas.calculo WHERE idnegocio = 30901);
WITH e AS (INSERT INTO ofertas.calculo_escaladocoste (idcalculo, valordesde) SELECT idcalculo, 0 FROM ofertas.calculo c
           WHERE idnegocio = 30901 AND NOT EXISTS (SELECT 1 FROM ofertas.calculo_escaladocoste x WHERE x.idcalculo = c.idcalculo)
           RETURNING idcalculo, idcalculo_escaladocoste)
INSERT INTO ofertas.calculo_valores (idcalculo, idcalculo_escaladocoste, idaplicacion, idescaladokg, idtipoprecio, idtipovalor, valor)
  SELECT e.idcalculo, e.idcalculo_escaladocoste, 30901, k, t.precio, 2, t.valor
  FROM e, unnest(ARRAY[25, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000]::smallint[]) k, (VALUES (1::smallint, 0.5), (2::smallint, 1)) t(precio, valor);
INSERT INTO shared.cliente (idcliente, nombre) VALUES ('T09C1', 'Cliente T09') ON CONFLICT DO NOTHING;
INSERT INTO shared.moneda VALUES ('T09', 2, localtimestamp) ON CONFLICT DO NOTHING;
INSERT INTO shared.articulo (idarticulo, nombre, descripcion) VALUES ('9T09A1', 'Film T09', 'Film T09'), ('9T09A2', 'Tubo T09', 'Tubo T09') ON CONFLICT DO NOTHING;
INSERT INTO m3.articulo (idarticulo, descripcion, planta) VALUES ('9T09A1', 'Film T09', '007') ON CONFLICT DO NOTHING;
INSERT INTO m3.estructura VALUES ('9T09A1', '007', 'FAB', '9T09A1C', 2) ON CONFLICT DO NOTHING;
INSERT INTO m3.coste VALUES ('9T09A1C', '007', '4', '2020-01-01', 1.5) ON CONFLICT DO NOTHING;
WITH o AS (INSERT INTO ofertas.oferta (descripcion, idnegocio, idcliente, mesesvalidez, idmoneda, numeroversion, idioma, fechacreacion)
           SELECT 'T09', 30901, 'T09C1', 3, 'EUR', 1, 'es', localtimestamp WHERE NOT EXISTS (SELECT 1 FROM ofertas.oferta WHERE idcliente = 'T09C1')
           RETURNING idoferta),
     l AS (INSERT INTO ofertas.ofertalinea (idoferta, idarticulo, descripcion) SELECT idoferta, a, d FROM o, (VALUES ('9T09A1', 'Film T09'), ('9T09A2', 'Tubo T09')) v(a, d)
           RETURNING idofertalinea, idarticulo)
INSERT INTO ofertas.ofertalineaprecio (idofertalinea, idescaladokg, valor) SELECT idofertalinea, k, p FROM l, (VALUES (25::smallint, 7.5), (50::smallint, 7.25)) v(k, p) WHERE idarticulo = '9T09A1';";

        [AssemblyInitialize]
        public static void Preparar(TestContext contexto)
        {
            // The statements of one command run in one transaction; the lock keeps two runs from both inserting.
            using (var conexion = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Fenrevia"].ConnectionString))
            using (var comando = new NpgsqlCommand(Datos, conexion))
            {
                conexion.Open();
                comando.ExecuteNonQuery();
            }
        }

        /// <summary>Adds the user to the sign-in file of the service's Active Directory stand-in, unless it is there.</summary>
        public static void PrepararUsuario()
        {
            var fichero = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["FicheroUsuarios"]);
            Directory.CreateDirectory(Path.GetDirectoryName(fichero));
            if (File.Exists(fichero) && File.ReadLines(fichero).Any(l => l.StartsWith(Usuario + ";"))) return;
            using (var sha = SHA256.Create())
            {
                var hash = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Password)).Select(b => b.ToString("x2")));
                File.AppendAllText(fichero, Usuario + ";" + hash + ";Usuario 009\n");
            }
        }
    }
}
