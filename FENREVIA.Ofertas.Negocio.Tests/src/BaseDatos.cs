using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Npgsql;

namespace FENREVIA.Ofertas.Negocio.Tests
{
    /// <summary>
    /// Tests that put their own rows into the offers database (sql/ofertas.sql, loaded by .ci/run). Their rows use
    /// businesses and polymers from 32001 (32401 in the T16 tests) and codes holding "T06" or "T16" (customers
    /// T06..., articles 6T06...), and are removed before and after each test.
    /// </summary>
    public abstract class PruebaBaseDatos
    {
        protected static readonly short[] Escalados = ListaEscaladosKg.EscaladosKg.ToArray();

        private const string Limpieza = @"
            DELETE FROM ofertas.oferta WHERE idnegocio >= 32001;
            DELETE FROM ofertas.calculo_valores WHERE idcalculo IN (SELECT idcalculo FROM ofertas.calculo WHERE idnegocio >= 32001);
            DELETE FROM ofertas.calculo_escaladokg WHERE idcalculo IN (SELECT idcalculo FROM ofertas.calculo WHERE idnegocio >= 32001);
            DELETE FROM ofertas.calculo_area WHERE idcalculo IN (SELECT idcalculo FROM ofertas.calculo WHERE idnegocio >= 32001);
            DELETE FROM ofertas.calculo_polimero WHERE idcalculo IN (SELECT idcalculo FROM ofertas.calculo WHERE idnegocio >= 32001);
            DELETE FROM ofertas.calculo WHERE idnegocio >= 32001;
            DELETE FROM ofertas.aplicacion WHERE idnegocio >= 32001;
            DELETE FROM ofertas.negocio WHERE idnegocio >= 32001;
            DELETE FROM ofertas.polimero WHERE idpolimero >= 32001;
            DELETE FROM ofertas.escaladokg WHERE descripcion IN ('T06', 'T16');
            DELETE FROM ofertas.tipoprecio WHERE descripcion IN ('T06', 'T16');
            DELETE FROM ofertas.tipovalor WHERE descripcion = 'T16';
            DELETE FROM ofertas.criterio WHERE descripcion = 'T16';
            DELETE FROM ofertas.proceso WHERE idproceso LIKE 'T16%';
            DELETE FROM ofertas.area WHERE idarea LIKE 'T16%';
            DELETE FROM ofertas.representante WHERE id LIKE 'T16%';
            DELETE FROM ofertas.clientefinaltarifa WHERE codigo LIKE 'T16%';
            DELETE FROM ofertas.incrementoprecio WHERE cliente LIKE 'T16%';
            DELETE FROM m3.tarifa WHERE cliente LIKE 'T16%';
            DELETE FROM m3.articulo WHERE idarticulo LIKE '6T16%';
            DELETE FROM shared.cliente WHERE idcliente LIKE 'T06%' OR idcliente LIKE 'T16%';
            DELETE FROM shared.moneda WHERE divisa = 'CZK';
            DELETE FROM m3.estructura WHERE idarticulo LIKE '6T06%' OR idarticulo LIKE '6T16%';
            DELETE FROM m3.coste WHERE idarticulo LIKE '6T06%' OR idarticulo LIKE '6T16%';
            DELETE FROM m3.preciocatalogo WHERE idarticulo LIKE '6T06%';";

        [TestInitialize]
        public void Preparar()
        {
            Ejecutar(Limpieza);
        }

        [TestCleanup]
        public void Limpiar()
        {
            Ejecutar(Limpieza);
        }

        /// <summary>The database connection string inside the OfertasEntities connection string.</summary>
        protected static string Cadena
        {
            get { return new EntityConnectionStringBuilder(ConfigurationManager.ConnectionStrings["OfertasEntities"].ConnectionString).ProviderConnectionString; }
        }

        /// <summary>
        /// Runs SQL on the database of the OfertasEntities connection string; values go in as @p0, @p1, ... (null as
        /// NULL). Several statements in one call run in one transaction; the first value of the first row comes back.
        /// </summary>
        protected static object Ejecutar(string sql, params object[] valores)
        {
            using (var conexion = new NpgsqlConnection(Cadena))
            using (var comando = new NpgsqlCommand(sql, conexion))
            {
                for (var i = 0; i < valores.Length; i++)
                {
                    comando.Parameters.AddWithValue("p" + i, valores[i] ?? DBNull.Value);
                }
                conexion.Open();
                return comando.ExecuteScalar();
            }
        }

        /// <summary>
        /// An article made at a plant of one component (structure FAB, cost type 4), so that its material cost is
        /// quantity x component cost plus the 5% shrinkage.
        /// </summary>
        protected static void InsertarArticulo(string articulo, string planta, decimal cantidad, decimal costeComponente)
        {
            Ejecutar(@"INSERT INTO m3.estructura VALUES (@p0, @p1, 'FAB', @p0 || 'C', @p2);
                       INSERT INTO m3.coste VALUES (@p0 || 'C', @p1, '4', '2020-01-01', @p3);", articulo, planta, cantidad, costeComponente);
        }

        /// <summary>
        /// A business with a calculation: the given criteria, and per cost band (from, to) the base values of every
        /// standard kg tier for application 2, as (value type, value) for the minimum and for the recommended price.
        /// </summary>
        protected static void InsertarCalculo(short negocio, short[] criterios, params (decimal desde, decimal? hasta, short tipoMinimo, decimal minimo, short tipoRecomendado, decimal recomendado)[] bandas)
        {
            Ejecutar("INSERT INTO ofertas.negocio VALUES (@p0, 'T06', false); INSERT INTO ofertas.calculo (idnegocio) VALUES (@p0);", negocio);
            Ejecutar(@"INSERT INTO ofertas.calculo_criterio SELECT idcalculo, unnest(@p1) FROM ofertas.calculo WHERE idnegocio = @p0", negocio, criterios);
            foreach (var b in bandas)
            {
                Ejecutar(@"WITH e AS (INSERT INTO ofertas.calculo_escaladocoste (idcalculo, valordesde, valorhasta)
                                      SELECT idcalculo, @p1::numeric, @p2::numeric FROM ofertas.calculo WHERE idnegocio = @p0 RETURNING idcalculo, idcalculo_escaladocoste)
                           INSERT INTO ofertas.calculo_valores (idcalculo, idcalculo_escaladocoste, idaplicacion, idescaladokg, idtipoprecio, idtipovalor, valor)
                           SELECT e.idcalculo, e.idcalculo_escaladocoste, 2, k, t.precio, t.tipo, t.valor
                             FROM e, unnest(@p3) k, (VALUES (1::smallint, @p4, @p5), (2::smallint, @p6, @p7)) t(precio, tipo, valor)",
                    negocio, b.desde, b.hasta, Escalados, b.tipoMinimo, b.minimo, b.tipoRecomendado, b.recomendado);
            }
        }

        /// <summary>An article of the ERP made at the plant (its master row, then as InsertarArticulo).</summary>
        protected static void InsertarArticuloM3(string articulo, string planta, decimal cantidad, decimal costeComponente)
        {
            Ejecutar("INSERT INTO m3.articulo (idarticulo, descripcion, planta) VALUES (@p0, 'Artículo ' || @p0, @p1)", articulo, planta);
            InsertarArticulo(articulo, planta, cantidad, costeComponente);
        }

        /// <summary>
        /// A tariff of the ERP valid from today + desde to today + hasta (days), with its prices given as tier, price...
        /// </summary>
        protected static int InsertarTarifa(string tipo, string cliente, string articulo, string moneda, int desde, int hasta, params decimal[] precios)
        {
            var id = (int)Ejecutar(@"INSERT INTO m3.tarifa (tipotarifa, cliente, idarticulo, moneda, fechainicio, fechafin)
                                     VALUES (@p0, @p1, @p2, @p3, current_date + @p4, current_date + @p5) RETURNING idtarifa", tipo, cliente, articulo, moneda, desde, hasta);
            for (var i = 0; i < precios.Length; i += 2)
            {
                Ejecutar("INSERT INTO m3.tarifaprecio VALUES (@p0, @p1, @p2)", id, (short)precios[i], precios[i + 1]);
            }
            return id;
        }

        protected static int InsertarOferta(string cliente, short negocio, int? origen = null)
        {
            return (int)Ejecutar(@"INSERT INTO ofertas.oferta (descripcion, idnegocio, idcliente, mesesvalidez, idmoneda, numeroversion, fechacreacion, idofertaorigen)
                                   VALUES ('T06', @p0, @p1, 6, 'EUR', 1, localtimestamp, @p2) RETURNING idoferta", negocio, cliente, origen);
        }

        /// <summary>A line of the offer with its price per kg tier, given as tier, price, tier, price...</summary>
        protected static int InsertarLinea(int oferta, string articulo, params decimal[] precios)
        {
            var linea = (int)Ejecutar(@"INSERT INTO ofertas.ofertalinea (idoferta, idarticulo, descripcion) VALUES (@p0, @p1, 'Descripción ' || @p1)
                                        RETURNING idofertalinea", oferta, articulo);
            for (var i = 0; i < precios.Length; i += 2)
            {
                Ejecutar("INSERT INTO ofertas.ofertalineaprecio (idofertalinea, idescaladokg, valor) VALUES (@p0, @p1, @p2)", linea, (short)precios[i], precios[i + 1]);
            }
            return linea;
        }

        /// <summary>
        /// Runs the print job while answering the services until the mail service is asked to send: a technical
        /// sheet is answered with bytes naming its path. Returns the calls received.
        /// </summary>
        protected static List<string> AtenderServicios(Action imprimir)
        {
            var llamadas = new List<string>();
            using (var servicios = new HttpListener())
            {
                servicios.Prefixes.Add("http://127.0.0.1:58407/");
                servicios.Start();
                var atender = Task.Run(() =>
                {
                    while (!llamadas.Any(l => l.StartsWith("POST")))
                    {
                        var c = servicios.GetContext();
                        var datos = Encoding.ASCII.GetBytes("%PDF-1.4 ficha " + c.Request.Url.AbsolutePath);
                        llamadas.Add(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath);
                        if (c.Request.HttpMethod == "GET") c.Response.OutputStream.Write(datos, 0, datos.Length);
                        c.Response.Close();
                    }
                });
                imprimir();
                Assert.IsTrue(atender.Wait(60000), "the mail service was not called");
            }
            return llamadas;
        }
    }
}
