/*
 * Integration tests that seed the database with rows whose keys start with T16, call the tariff,
 * price-history and lookup APIs, and compare the returned DataTables as flattened text. Each test
 * inserts its own customers, articles and tariffs through base-class helpers before querying. The
 * tests cover tariff queries and their filters, VA columns and their thresholds, a price increase
 * that writes new tariffs and a PDF, and the representative, end-customer and environment lookups.
 * Consultar keeps only rows of T16 customers, so other data in the same tables does not change the
 * counts. Filas turns chosen columns into one string, so a single assert checks values and row
 * order together.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using FENREVIA.Ofertas.Negocio.API;
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Shared.Negocio.API;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Ofertas.Negocio.Tests
{
    /// <summary>
    /// Tariffs of the ERP through TarifaAPI, the price history of CalculoAPI and the small APIs: customers
    /// T16C1 (group T16G, representative T16R1, assistant T16A1) and T16C2, articles 6T16....
    /// </summary>
    [TestClass]
    public class TarifaBaseDatosTests : PruebaBaseDatos
    {
        /// <summary>
        /// MSTest creates a new class instance for each test method, so every test gets its own
        /// TarifaAPI.
        /// </summary>
        private readonly TarifaAPI api = new TarifaAPI();

        /// <summary>
        /// T16G is also inserted as a customer in its own right. The two end-customer descriptions
        /// are chosen so that a search for "final T16" matches only T16F2.
        /// </summary>
        private static void InsertarClientes()
        {
            Ejecutar(@"INSERT INTO shared.cliente (idcliente, nombre, idrepresentante, idasistente, grupo) VALUES
                       ('T16C1', 'T16 Cliente uno', 'T16R1', 'T16A1', 'T16G'), ('T16C2', 'T16 Cliente dos', 'T16R2', 'T16A2', NULL);
                       INSERT INTO shared.cliente (idcliente, nombre) VALUES ('T16G', 'T16 Grupo');
                       INSERT INTO ofertas.clientefinaltarifa VALUES ('T16F1', 'T16 Final uno'), ('T16F2', 'Otro final T16');");
        }

        private static FiltroConsultaTarifas Filtro(string cliente)
        {
            // An empty assistant list does not filter anything out, and most queries rely on that.
            // The last assert in the first test fills this list to narrow the result.
            return new FiltroConsultaTarifas { Cliente = cliente, AsistentesPermitidas = new List<string>() };
        }

        private DataTable Consultar(Action<FiltroConsultaTarifas> filtrar)
        {
            // The filter starts with no customer, and the caller's lambda then sets whichever
            // fields the case needs.
            var filtro = Filtro(null);
            filtrar(filtro);
            var tabla = api.ConsultarTarifas(filtro);
            // Only rows of T16 customers are kept, so rows that other data adds to the same query
            // do not count.
            var filas = tabla.AsEnumerable().Where(r => r.Field<string>("Cliente").StartsWith("T16")).ToList();
            // CopyToDataTable throws InvalidOperationException on an empty sequence. An empty
            // clone, which keeps the columns, is returned instead.
            return filas.Count == 0 ? tabla.Clone() : filas.CopyToDataTable();
        }

        private static string Filas(DataTable tabla, params string[] columnas)
        {
            // Decimals lose trailing zeros, so 3.1500 prints as "3.15". Dates print as yyyy-MM-dd,
            // and DBNull prints as an empty string. An empty value therefore shows up as a blank
            // between separators.
            return string.Join(" | ", tabla.Rows.Cast<DataRow>().Select(r => string.Join(" ", columnas.Select(c => r[c] is decimal d ? d.ToString("0.####") : r[c] is DateTime t ? t.ToString("yyyy-MM-dd") : r[c].ToString()))));
        }

        [TestMethod]
        public void ConsultaDeTarifasConCosteNombreComercialYNoAplica()
        {
            InsertarClientes();
            InsertarArticuloM3("6T16A1", "007", 2m, 1.5m);
            // The product group set here is passed to NombreComercial below. The test asserts that
            // the commercial name differs from the plain description.
            Ejecutar("UPDATE m3.articulo SET grupoproducto = 'ZTENY' WHERE idarticulo = '6T16A1'");
            InsertarTarifa("01", "T16C1", "6T16A1", "EUR", -10, 10, 25, 3m);
            InsertarTarifa("OF", "T16C1", "6T16A1", "EUR", -5, 10, 25, 2.9m, 50, 2.8m);
            // This tariff lies wholly in the past. Only VerHistorico, or a query date 50 days
            // back, returns it, and then it shows price 2.5.
            InsertarTarifa("01", "T16C1", "6T16A1", "EUR", -100, -11, 25, 2.5m);
            // The id returned here is bound to @p0 in the next UPDATE. That UPDATE gives T16C2's
            // tariff its end customer, its own description and an internal reference.
            var propia = InsertarTarifa("01", "T16C2", "6T16A1", "EUR", -10, 10, 25, 3.2m);
            Ejecutar("UPDATE m3.tarifa SET clientefinal = 'T16F1', articuloclientedescripcion = 'Su tubo', articulointerno = '6T16I1' WHERE idtarifa = @p0", propia);
            var comercial = new ArticuloSharedAPI().NombreComercial("6T16A1", "", "", "ZTENY", "Artículo 6T16A1");
            Assert.AreNotEqual("Artículo 6T16A1", comercial);

            // A tariff 01 is left out (NoAplica) by another kind of the same article, customer and currency.
            var tarifas = api.ConsultarTarifas(new FiltroConsultaTarifas { Cliente = "T16C1", VerCoste = true, AsistentesPermitidas = new List<string>() });
            // The OF tariff comes first with price 2.9. The current 01 tariff follows, marked
            // NoAplica. Coste appears because VerCoste is set; the last assert of this block shows
            // it is DBNull without that flag.
            Assert.AreEqual("T16C1 OF 3.15 False 2.9 | T16C1 01 3.15 True 3", Filas(tarifas, "Cliente", "TipoTarifa", "Coste", "NoAplica", "25"));
            Assert.IsTrue(tarifas.AsEnumerable().All(r => r.Field<string>("ArticuloDescripcion") == comercial));
            Assert.AreEqual("OF", Filas(Consultar(f => { f.Cliente = "T16C1"; f.VerSoloTarifasAplica = true; }), "TipoTarifa"));
            // With VerHistorico the expired 01 tariff appears too, and none of the three rows is
            // marked NoAplica.
            Assert.AreEqual("OF False | 01 False | 01 False", Filas(Consultar(f => { f.Cliente = "T16C1"; f.VerHistorico = true; }), "TipoTarifa", "NoAplica"));
            Assert.AreEqual("2.5", Filas(Consultar(f => { f.Cliente = "T16C1"; f.Fecha = DateTime.Today.AddDays(-50); }), "25"));
            Assert.AreEqual(DBNull.Value, Consultar(f => f.Cliente = "T16C1").Rows[0]["Coste"]);

            // The customer's own description of the article wins; the filters of the query.
            Assert.AreEqual("T16C2 T16F1 T16 Final uno Su tubo 6T16I1", Filas(Consultar(f => f.ClienteFinal = "T16F1"), "Cliente", "ClienteFinal", "ClienteFinalDescripcion", "ArticuloDescripcion", "ArticuloInterno"));
            // Both current T16C1 tariffs match the group.
            Assert.AreEqual("T16C1 | T16C1", Filas(Consultar(f => f.Grupo = "T16G"), "Cliente"));
            Assert.AreEqual("T16C2", Filas(Consultar(f => f.Representante = "T16R2"), "Cliente"));
            Assert.AreEqual("OF", Filas(Consultar(f => { f.Articulo = "6T16A1"; f.ListaPrecios = "OF"; }), "TipoTarifa"));
            // With VerReferenciaInterna the article filter matches the internal reference set by
            // the UPDATE above.
            Assert.AreEqual("T16C2", Filas(Consultar(f => { f.Articulo = "6T16I1"; f.VerReferenciaInterna = true; }), "Cliente"));
            // The list holds an assistant no customer has, plus T16C2's assistant, so only T16C2
            // remains.
            Assert.AreEqual("T16C2", Filas(Consultar(f => f.AsistentesPermitidas.AddRange(new[] { "T16X", "T16A2" })), "Cliente"));
        }

        [TestMethod]
        public void ComparativaVAYColumnasVA()
        {
            // Component cost 1 until five days ago, 2 since: initial cost (tariff start, ten days ago) 1.05, current 2.1.
            InsertarClientes();
            // The article's structure points to one component, and that component has two dated
            // costs: 1 from 2020 and 2 from five days ago.
            Ejecutar(@"INSERT INTO m3.articulo (idarticulo, descripcion, planta) VALUES ('6T16V1', 'T16 VA', '007');
                       INSERT INTO m3.estructura VALUES ('6T16V1', '007', 'FAB', '6T16V1C', 1);
                       INSERT INTO m3.coste VALUES ('6T16V1C', '007', '4', '2020-01-01', 1), ('6T16V1C', '007', '4', current_date - 5, 2);");
            InsertarTarifa("01", "T16C1", "6T16V1", "EUR", -10, 10, 25, 4m);
            Func<Action<FiltroConsultaComparativaVA>, DataTable> comparar = filtrar =>
            {
                var filtro = new FiltroConsultaComparativaVA { Cliente = "T16C1", AsistentesPermitidas = new List<string>() };
                filtrar(filtro);
                return api.ConsultarComparativaVA(filtro);
            };

            var va = comparar(f => { });
            // The expected values fit VA = (price − cost) / price × 100 at price 4: (4 − 2.1) / 4
            // gives 47.5 and (4 − 1.05) / 4 gives 73.75. Their difference is 26.25, and the €/kg
            // difference is 1.05 − 2.1 = −1.05. The tier-50 columns are empty because the tariff
            // has no price there.
            Assert.AreEqual("2.1 1.05 -1.05 26.25 4 47.5 73.75  ", Filas(va, "Coste", "CosteInicial", "DiferenciaMaximaEurKg", "DiferenciaMaximaVA", "25", "VA25", "VAInicial25", "VA50", "VAInicial50"));
            // This pins the position of the first scale column "5", which later calls pass as
            // their starting index.
            Assert.AreEqual(21, va.Columns.IndexOf("5"));
            // With VerCantidadVA the amounts 4 − 2.1 = 1.9 and 4 − 1.05 = 2.95 replace the
            // percentages.
            Assert.AreEqual("1.9 2.95", Filas(comparar(f => f.VerCantidadVA = true), "VA25", "VAInicial25"));
            // Filtering by EscaladoKg keeps the row only when the tariff has a price in that tier.
            Assert.AreEqual(1, comparar(f => f.EscaladoKg = 25).Rows.Count);
            Assert.AreEqual(0, comparar(f => f.EscaladoKg = 50).Rows.Count);

            // Only the rows whose difference passes the one chosen; none leaves the columns.
            Func<VerComparativaVA, decimal, int> filas = (ver, importe) =>
                comparar(f => { f.VerSeleccionado = (short)ver; f.DiferenciaEurKgImportante = importe; f.DiferenciaVAImportante = importe; }).Rows.Count;
            // A VA difference of 26.25 passes a threshold of 20 but not one of 30. Being positive,
            // it never passes the negative choice.
            Assert.AreEqual(1, filas(VerComparativaVA.DiferenciaVA, 20m));
            Assert.AreEqual(0, filas(VerComparativaVA.DiferenciaVA, 30m));
            Assert.AreEqual(0, filas(VerComparativaVA.DiferenciaVANegativa, 20m));
            // The €/kg difference of −1.05 passes the negative choice with threshold 1, but not
            // the positive one.
            Assert.AreEqual(1, filas(VerComparativaVA.DiferenciaEuroKgNegativa, 1m));
            Assert.AreEqual(0, filas(VerComparativaVA.DiferenciaEuroKg, 1m));
            Assert.IsTrue(comparar(f => { f.VerSeleccionado = (short)VerComparativaVA.DiferenciaEuroKg; f.DiferenciaEurKgImportante = 1m; }).Columns.Contains("VAInicial20000"));

            // VA columns added to a tariff query, its missing cost worked out today.
            var tarifas = api.ConsultarTarifas(Filtro("T16C1"));
            Func<string, int> columna = nombre => tarifas.Columns.IndexOf(nombre);
            // The VA columns are inserted into the tariff table itself. Coste is filled with
            // today's 2.1 even though this query did not ask for cost.
            api.AnadirColumnasVA(tarifas, columna("IdArticulo"), columna("ArticuloInterno"), columna("Coste"), columna("5"));
            Assert.AreEqual(columna("25") + 1, columna("25VA"));
            Assert.AreEqual(columna("20000") + 1, columna("20000VA"));
            Assert.AreEqual("2.1 47.5 ", Filas(tarifas, "Coste", "25VA", "50VA"));
            // Passing true switches the VA columns from percentage to amount, so 4 − 2.1 gives
            // 1.9.
            api.CalcularColumnasVA(tarifas, columna("Coste"), columna("5"), true);
            Assert.AreEqual("1.9", Filas(tarifas, "25VA"));
            // With price 4 and cost 2, false gives 50 (percent) and true gives 2 (amount). A null
            // cost gives null.
            Assert.AreEqual(50m, api.CalcularVA(4m, 2m, false));
            Assert.AreEqual(2m, api.CalcularVA(4m, 2m, true));
            Assert.IsNull(api.CalcularVA(4m, null, false));
        }

        [TestMethod]
        public void IncrementoDePrecios()
        {
            InsertarClientes();
            InsertarArticuloM3("6T16P1", "007", 1m, 2m);
            // This tariff started 30 days ago, runs 300 days ahead and holds prices in tiers 25
            // and 50.
            InsertarTarifa("01", "T16C1", "6T16P1", "EUR", -30, 300, 25, 3m, 50, 2.8m);
            // A single price (tier 0): no scale column of its row holds a price.
            InsertarArticuloM3("6T16P2", "007", 1m, 2m);
            InsertarTarifa("01", "T16C1", "6T16P2", "EUR", -30, 300, 0, 4m);
            // The increase window starts ten days from today.
            DateTime inicio = DateTime.Today.AddDays(10), fin = DateTime.Today.AddDays(100);
            DateTime? futura;
            // Before the increase there is no tariff in the window and no future tariff, so the
            // out date stays null.
            Assert.IsFalse(api.ExistenTarifasIncrementoPrecios("T16C1", inicio, fin));
            Assert.IsFalse(api.ExisteTarifaFutura("T16C1", "EUR", DateTime.Today, out futura));
            Assert.IsNull(futura);

            // The tariff query with its VA columns, prices raised 10%.
            var tarifas = api.ConsultarTarifas(Filtro("T16C1"));
            var primerEscalado = tarifas.Columns.IndexOf("5");
            api.AnadirColumnasVA(tarifas, tarifas.Columns.IndexOf("IdArticulo"), tarifas.Columns.IndexOf("ArticuloInterno"), tarifas.Columns.IndexOf("Coste"), primerEscalado);
            // The tier prices are raised 10%: 3 to 3.3 and 2.8 to 3.08.
            tarifas.Rows[0]["25"] = 3.3m;
            tarifas.Rows[0]["50"] = 3.08m;
            var cliente = new ClienteSharedAPI().ObtenerCliente("T16C1", false, true);
            // A unique temporary path keeps runs from clashing. The file is deleted once the test
            // has checked that it exists.
            var pdf = Path.Combine(Path.GetTempPath(), "T16_incremento_" + Guid.NewGuid() + ".pdf");

            AtenderServicios(() => api.IncrementarPrecios(tarifas, cliente, inicio, fin, primerEscalado, pdf, "es"));
            Assert.IsTrue(File.Exists(pdf));
            File.Delete(pdf);

            // Only a window overlapping the new tariffs finds them; the window starting at their
            // end date does not.
            Assert.IsTrue(api.ExistenTarifasIncrementoPrecios("T16C1", inicio, fin));
            Assert.IsFalse(api.ExistenTarifasIncrementoPrecios("T16C1", fin, fin.AddDays(10)));
            // The future tariff is found only in the currency it was written in, and its date is
            // the start of the increase.
            Assert.IsTrue(api.ExisteTarifaFutura("T16C1", "EUR", DateTime.Today, out futura));
            Assert.AreEqual(inicio, futura);
            Assert.IsFalse(api.ExisteTarifaFutura("T16C1", "USD", DateTime.Today, out futura));
            // Each article gets a stored increase row. 6T16P2 has only a tier-0 price, so its base
            // price is 0.
            Assert.AreEqual("6T16P1 3.3 2.1 T16 Cliente uno | 6T16P2 0 2.1 T16 Cliente uno", Filas(TablaDe(@"SELECT a.idarticulo, a.preciobase, a.coste, i.clientedescripcion FROM ofertas.incrementopreciosarticulo a
                JOIN ofertas.incrementoprecio i USING (idincrementoprecios) WHERE i.cliente = 'T16C1' ORDER BY a.idarticulo"), "idarticulo", "preciobase", "coste", "clientedescripcion"));
            // The current tariff is cut to end the day before the increase starts, and it keeps
            // price 3.
            Assert.AreEqual("01 " + inicio.AddDays(-1).ToString("yyyy-MM-dd") + " 3", Filas(Consultar(f => { f.Cliente = "T16C1"; f.Articulo = "6T16P1"; }), "TipoTarifa", "FechaFin", "25"));
            // Queried on the start date, the new tariff carries the raised prices.
            Assert.AreEqual("01 " + inicio.ToString("yyyy-MM-dd") + " 3.3 3.08", Filas(Consultar(f => { f.Cliente = "T16C1"; f.Articulo = "6T16P1"; f.Fecha = inicio; }), "TipoTarifa", "FechaInicio", "25", "50"));

            // Clone gives a table with the same columns but no rows, and the increase rejects it
            // with ArgumentException.
            Assert.ThrowsException<ArgumentException>(() => api.IncrementarPrecios(tarifas.Clone(), cliente, inicio, fin, primerEscalado, pdf, "es"));
        }

        private static DataTable TablaDe(string sql)
        {
            var tabla = new DataTable();
            // The adapter opens and closes the connection itself around Fill.
            using (var adaptador = new Npgsql.NpgsqlDataAdapter(sql, Cadena)) adaptador.Fill(tabla);
            return tabla;
        }

        [TestMethod]
        public void HistoricoDePreciosDeUnArticulo()
        {
            // No customers are inserted here. The history query works from the tariff rows alone.
            InsertarTarifa("01", "T16C1", "6T16H1", "EUR", -400, -200, 25, 3m);
            InsertarTarifa("OF", "T16C1", "6T16H1", "EUR", -199, 100, 25, 3.2m, 50, 3m);
            InsertarTarifa("01", "T16C1", "6T16H1", "USD", -10, 100, 25, 4m);
            InsertarTarifa("01", "T16C2", "6T16H1", "EUR", -10, 100, 25, 2.9m);
            var calculo = new CalculoAPI();

            var propio = calculo.ObtenerHistoricoPreciosCliente("6T16H1", "T16C1", "EUR");
            // The current OF tariff comes first, flagged current. The expired 01 follows with tier
            // 50 empty.
            Assert.AreEqual("1 True OF T16C1 3.2 3 | 2 False 01 T16C1 3 ", Filas(propio, "Orden", "EsVigente", "TipoTarifa", "Cliente", "25", "50"));
            // A null currency also returns the USD tariff, giving three rows.
            Assert.AreEqual(3, calculo.ObtenerHistoricoPreciosCliente("6T16H1", "T16C1", null).Rows.Count);
            // Only the other customer's tariffs in the same currency are returned.
            Assert.AreEqual("T16C2 EUR 2.9", Filas(calculo.ObtenerHistoricoPreciosOtrosCliente("6T16H1", "T16C1", "EUR"), "Cliente", "Moneda", "25"));
            Assert.AreEqual(0, calculo.ObtenerHistoricoPreciosCliente("6T16H1", "T16C3", "EUR").Rows.Count);
        }

        [TestMethod]
        public void RepresentantesClientesFinalesYEntorno()
        {
            InsertarClientes();
            Ejecutar("INSERT INTO ofertas.representante VALUES ('T16-2', 'T16R2', 'T16 Beatriz', 'b@t16.example'), ('T16-1', 'T16R1', 'T16 Ana', NULL)");
            var representantes = new RepresentanteAPI();
            // The representatives were inserted in the opposite order, yet the expected list is
            // T16R1 then T16R2.
            CollectionAssert.AreEqual(new[] { "T16R1", "T16R2" }, representantes.SeleccionarRepresentantes().Where(r => r.Id.StartsWith("T16")).Select(r => r.IdRepresentante).ToArray());
            Assert.AreEqual("b@t16.example", representantes.ObtenerRepresentante("T16R2").Email);
            Assert.IsNull(representantes.ObtenerRepresentante("T16R9"));

            var finales = new ClienteFinalTarifaAPI();
            Assert.AreEqual("T16 Final uno", finales.ObtenerClienteFinal("T16F1").Descripcion);
            Assert.IsNull(finales.ObtenerClienteFinal("T16F9"));
            // The search text appears only inside T16F2's description, not in T16F1's.
            CollectionAssert.AreEqual(new[] { "T16F2" }, finales.SeleccionarClientesFinales("final T16").Select(c => c.Codigo).ToArray());
            // The text matches the start of both codes.
            CollectionAssert.AreEquivalent(new[] { "T16F1", "T16F2" }, finales.SeleccionarClientesFinales("T16F").Select(c => c.Codigo).ToArray());

            StringAssert.StartsWith(new EntornoAPI().ObtenerEntornoAplicacion(), "fenrevia (");
        }
    }
}
