/*
 * Seeds the databases and the sign-in file once, before any test of the assembly: shared masters
 * first, then ERP rows plus business 1 and application 2 by SQL, then the calculation and an offer
 * through Entity Framework, then the user. The calculation values point at business 1 and
 * application 2, so the SQL step must come before them. Most inserts are skipped when the row
 * exists, so reruns keep the data, but each run adds a new offer and line and records their ids
 * for the tests.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Shared.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Npgsql;

namespace FENREVIA.Ofertas.Service.Tests
{
    /// <summary>
    /// Puts in the data the service's tests read: article 700111 with its ERP cost (1 × 1.00, plus
    /// the 5% shrinkage), business 1's calculation (base values that yield CalculadoraTest's
    /// tiers), customers, currencies, an offer of customer C0801 and a user of the sign-in file.
    /// </summary>
    [TestClass]
    public static class DatosPrueba
    {
        public const string Usuario = "prueba008", Password = "clave-008", NombreUsuario = "Usuario Prueba";
        /// <summary>
        /// One price per kg tier, in ListaEscaladosKg order; PrepararOfertas stores each one minus
        /// CosteArticulo, so adding the article's 1.05 back gives these values.
        /// </summary>
        public static readonly decimal[] PreciosRecomendados = { 13.070515m, 8.580515m, 5.750515m, 4.920515m, 4.240515m, 3.730515m, 3.380515m, 3.100515m, 2.950515m, 2.850515m };
        public const decimal CosteArticulo = 1.05m;

        /// <summary>
        /// Set by PrepararOfertas to the ids of the offer created in this run; zero until then.
        /// </summary>
        public static int IdOferta;
        public static int IdLinea;

        /// <summary>
        /// Runs once before the assembly's first test, so every test class sees the same data and
        /// offer ids.
        /// </summary>
        [AssemblyInitialize]
        public static void Preparar(TestContext contexto)
        {
            PrepararShared();
            PrepararM3();
            PrepararOfertas();
            PrepararUsuario();
        }

        private static void PrepararShared()
        {
            using (var db = new FENREVIASharedEntities())
            {
                // Find checks the key before Add, so a rerun does not insert a duplicate article.
                if (db.Articulos.Find("700111") == null)
                {
                    db.Articulos.Add(new Articulo { IdArticulo = "700111", Nombre = "Masterbatch blanco", Descripcion = "Masterbatch blanco" });
                }
                // C0899 has state 95 and G0801 is named as a group; RutasTest expects only C0801
                // of these in the customer list.
                foreach (var c in new[] { new Cliente { IdCliente = "C0801", Nombre = "Cliente 801", Estado = 0 },
                                          new Cliente { IdCliente = "G0801", Nombre = "Grupo 801", Estado = 0 },
                                          new Cliente { IdCliente = "C0899", Nombre = "Cliente de baja", Estado = 95 } })
                {
                    if (db.Clientes.Find(c.IdCliente) == null) db.Clientes.Add(c);
                }
                if (!db.Monedas.Any(m => m.Divisa == "USD"))
                {
                    // Rate 1.1 is what RutasTest.Divisas expects; an existing USD row is left as
                    // it is.
                    db.Monedas.Add(new Moneda { Divisa = "USD", ValorCambio = 1.1m, Fecha = DateTime.Today });
                }
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Opens a raw PostgreSQL connection by taking the provider part of the Entity Framework
        /// connection string; the caller disposes it.
        /// </summary>
        private static NpgsqlConnection Conexion()
        {
            var conexion = new NpgsqlConnection(new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(
                ConfigurationManager.ConnectionStrings["FENREVIASharedEntities"].ConnectionString).ProviderConnectionString);
            conexion.Open();
            return conexion;
        }

        /// <summary>
        /// ERP rows, and application 2 (its key is generated, so it goes in by SQL with its id).
        /// </summary>
        private static void PrepararM3()
        {
            using (var conexion = Conexion())
            {
                // ON CONFLICT DO NOTHING on each insert keeps a rerun from failing on existing
                // keys.
                Ejecutar(conexion, "INSERT INTO ofertas.negocio (idnegocio, descripcion, proponerdatosoferta) VALUES (1, @d, false) ON CONFLICT DO NOTHING", "Plásticos");
                Ejecutar(conexion, "INSERT INTO ofertas.aplicacion (idaplicacion, idnegocio, descripcion, esarticulopulverizado) VALUES (2, 1, @d, false) ON CONFLICT DO NOTHING", "Inyección");
                // Moves the application id sequence up to the highest id, so ids generated later
                // do not collide with the explicit id 2.
                Ejecutar(conexion, "SELECT setval(pg_get_serial_sequence('ofertas.aplicacion', 'idaplicacion'), (SELECT max(idaplicacion) FROM ofertas.aplicacion))");
                Ejecutar(conexion, "INSERT INTO m3.articulo (idarticulo, descripcion, planta, kit) VALUES (@a, @d, @p, false) ON CONFLICT DO NOTHING",
                    "700111", "Masterbatch blanco", "007");
                // Ties the article to component MP0801 at quantity 1; the cost row below prices
                // that component, not the article.
                Ejecutar(conexion, "INSERT INTO m3.estructura (idarticulo, planta, estructura, componente, cantidad) VALUES (@a, @p, @e, @c, 1) ON CONFLICT DO NOTHING",
                    "700111", "007", "FAB", "MP0801");
                Ejecutar(conexion, "INSERT INTO m3.coste (idarticulo, planta, tipocoste, fecha, coste) VALUES (@c, @p, @t, @f, 1) ON CONFLICT DO NOTHING",
                    "MP0801", "007", "4", new DateTime(2000, 1, 1));
            }
        }

        private static void Ejecutar(NpgsqlConnection conexion, string sql, params object[] valores)
        {
            using (var comando = new NpgsqlCommand(sql, conexion))
            {
                var nombres = System.Text.RegularExpressions.Regex.Matches(sql, "@[a-z]+").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value).Distinct().ToList();
                for (int i = 0; i < nombres.Count; i++)
                {
                    comando.Parameters.AddWithValue(nombres[i], valores[i]);
                }
                comando.ExecuteNonQuery();
            }
        }

        private static void PrepararOfertas()
        {
            using (var db = new OfertasEntities())
            {
                if (db.Polimeros.Find((short)1) == null) db.Polimeros.Add(new Polimero { IdPolimero = 1, Descripcion = "PE" });
                db.SaveChanges();

                // Values are added only when business 1 has no calculation, so a database that
                // already has one keeps its old values when PreciosRecomendados changes.
                if (!db.Calculos.Any(c => c.IdNegocio == 1))
                {
                    var calculo = new Calculo { IdNegocio = 1, FechaCreacion = DateTime.Now, UsuarioCreacion = "prueba" };
                    var tramo = new Calculo_EscaladoCoste { ValorDesde = 0, FechaCreacion = DateTime.Now, UsuarioCreacion = "prueba" };
                    calculo.EscaladosCoste.Add(tramo);
                    db.Calculos.Add(calculo);
                    // Saved before the values so IdCalculo and IdCalculo_EscaladoCoste hold their
                    // generated keys.
                    db.SaveChanges();
                    var escalados = FENREVIA.Ofertas.Negocio.ListaEscaladosKg.EscaladosKg;
                    // Pairs the i-th tier with PreciosRecomendados[i]: price type 2 stores
                    // 13.070515 − 1.05 = 12.020515 for the first tier, and type 1 one less,
                    // 11.020515.
                    for (int i = 0; i < escalados.Count; i++)
                    {
                        foreach (short tipoPrecio in new short[] { 1, 2 })
                        {
                            db.Calculo_Valores.Add(new Calculo_Valores
                            {
                                IdCalculo = calculo.IdCalculo, IdCalculo_EscaladoCoste = tramo.IdCalculo_EscaladoCoste, IdAplicacion = 2,
                                IdEscaladoKg = escalados[i], IdTipoPrecio = tipoPrecio, IdTipoValor = 2,
                                Valor = PreciosRecomendados[i] - CosteArticulo - (tipoPrecio == 1 ? 1 : 0), FechaCreacion = DateTime.Now, UsuarioCreacion = "prueba"
                            });
                        }
                    }
                }

                // Added on every run without a check, so each run has its own offer of C0801.
                var oferta = new Oferta
                {
                    IdNegocio = 1, IdCliente = "C0801", Descripcion = "Oferta 008", MesesValidez = 3, NumeroVersion = 1, NumeroEnvios = 1,
                    IdMoneda = "EUR", Idioma = "es", FechaCreacion = DateTime.Now, UsuarioCreacion = "prueba"
                };
                var linea = new OfertaLinea { IdArticulo = "700111", Descripcion = "Masterbatch blanco", FechaCreacion = DateTime.Now, UsuarioCreacion = "prueba" };
                // Tier 50 is added before 25; RutasTest.PreciosDeLaLinea expects them back as 25
                // then 50.
                linea.OfertaLineaPrecios.Add(new OfertaLineaPrecio { IdEscaladoKg = 50, Valor = 9.5m });
                linea.OfertaLineaPrecios.Add(new OfertaLineaPrecio { IdEscaladoKg = 25, Valor = 10.5m });
                oferta.OfertaLineas.Add(linea);
                db.Ofertas.Add(oferta);
                db.SaveChanges();
                IdOferta = oferta.IdOferta;
                IdLinea = linea.IdOfertaLinea;
            }
        }

        private static void PrepararUsuario()
        {
            var fichero = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["FicheroUsuarios"]);
            Directory.CreateDirectory(Path.GetDirectoryName(fichero));
            var lineas = File.Exists(fichero) ? File.ReadAllLines(fichero).ToList() : new List<string>();
            // Matching the name plus ';' keeps a longer name with the same start from counting as
            // this user.
            if (!lineas.Any(l => l.StartsWith(Usuario + ";")))
            {
                using (var sha = SHA256.Create())
                {
                    // Each line is the name, the lowercase hex SHA-256 of the UTF-8 password and
                    // the display name, joined by ';'.
                    var hash = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Password)).Select(b => b.ToString("x2")));
                    lineas.Add(string.Format("{0};{1};{2}", Usuario, hash, NombreUsuario));
                }
                File.WriteAllLines(fichero, lineas);
            }
        }
    }
}
