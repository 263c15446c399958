/*
 * Runs CalculoAPI and NegocioAPI against rows put into the offers database by the PruebaBaseDatos
 * helpers, using businesses 32001 to 32004 and articles 6T06A1 to 6T06A3. The base class cleanup
 * removes these rows around each test. A price test inserts an article structure and cost, a
 * calculation with cost bands, and where needed catalogue prices or a currency rate. It then
 * checks cost, minimum and recommended prices on every standard tier. The last tests read
 * businesses, polymers, applications, tiers and the base value grid back through the APIs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.Ofertas.Negocio.API;
using FENREVIA.Ofertas.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Ofertas.Negocio.Tests
{
    [TestClass]
    public class CalculoBaseDatosTests : PruebaBaseDatos
    {
        private const short Importe = 2, Porcentaje = 3, Fijo = 1;
        private readonly CalculoAPI api = new CalculoAPI();

        /// <summary>
        /// Plant is a number here (7, 16), while the article helpers store it as text ("007",
        /// "016").
        /// </summary>
        private static ParametrosCalculoPrecio Parametros(short negocio, string articulo, short planta = 7, string moneda = "EUR", decimal cambio = 1)
        {
            return new ParametrosCalculoPrecio { IdArticulo = articulo, IdPlanta = planta, IdNegocio = negocio, IdAplicacion = 2, Moneda = moneda, MonedaValorCambio = cambio };
        }

        /// <summary>
        /// Checks that the keys are exactly the standard tiers and that every value equals the
        /// expected one. The failure message lists the values.
        /// </summary>
        private static void TodosLosEscalados(decimal esperado, Dictionary<short, decimal> precios)
        {
            CollectionAssert.AreEquivalent(Escalados, precios.Keys.ToArray());
            Assert.IsTrue(precios.Values.All(v => v == esperado), string.Join(" ", precios.Values));
        }

        [TestMethod]
        public void PreciosDeUnArticuloDesdeSuCoste()
        {
            // Cost at plant 007: 2 x 1.5 plus 5% = 3.15; minimum cost + 0.5, recommended cost + 20%.
            InsertarArticulo("6T06A1", "007", 2m, 1.5m);
            InsertarCalculo(32001, new short[0], (0m, null, Importe, 0.5m, Porcentaje, 20m));

            // Expected cost is 2 x 1.5 x 1.05 = 3.15. The minimum is 3.15 + 0.5 = 3.65 and the
            // recommended 3.15 x 1.2 = 3.78.
            var precios = api.CalcularPrecios(Parametros(32001, "6T06A1"));

            Assert.AreEqual(3.15m, precios.CosteMaterial);
            Assert.IsTrue(string.IsNullOrEmpty(precios.WarningsCosteMaterial), precios.WarningsCosteMaterial);
            Assert.IsFalse(precios.EsPrecioCatalogo);
            TodosLosEscalados(3.15m, precios.Coste);
            TodosLosEscalados(3.65m, precios.Minimo);
            TodosLosEscalados(3.78m, precios.Recomendado);
        }

        [TestMethod]
        public void PreciosParaUnCosteDado()
        {
            // The band of the cost (from 5 on) is used, then the distributor (10%) and commission (5%) increases.
            InsertarCalculo(32002, new short[] { 3, 6 }, (0m, 5m, Fijo, 99m, Fijo, 99m), (5m, null, Importe, 4m, Fijo, 20m));
            // With an empty article, the cost passed to CalcularPrecios below is used instead of a
            // looked-up one.
            var parametros = Parametros(32002, string.Empty);
            parametros.IncrementoNoDistribuidor = 10m;
            parametros.Comision = 5m;

            // A cost of 10 falls in the band from 5, so the fixed values of 99 in the lower band
            // are not used.
            var precios = api.CalcularPrecios(parametros, 10m, null);

            TodosLosEscalados(10m, precios.Coste);
            // Minimum: (10 + 4) x 1.1 = 15.4, then x 1.05 = 16.17. Recommended: 20 x 1.1 x 1.05 =
            // 23.1.
            TodosLosEscalados(16.17m, precios.Minimo);
            TodosLosEscalados(23.1m, precios.Recomendado);
        }

        [TestMethod]
        public void SinCalculoConfiguradoNoHayPrecio()
        {
            // A business without calculation, and one whose only cost band ends below the cost.
            Ejecutar("INSERT INTO ofertas.negocio VALUES (32003, 'T06', false)");
            // Business 32003 has no calculation row. Business 32004's only band ends at 5, below
            // the cost of 10. Both are expected to throw ApplicationException.
            InsertarCalculo(32004, new short[0], (0m, 5m, Fijo, 1m, Fijo, 2m));

            Assert.ThrowsException<ApplicationException>(() => api.CalcularPrecios(Parametros(32003, string.Empty), 10m, null));
            Assert.ThrowsException<ApplicationException>(() => api.CalcularPrecios(Parametros(32004, string.Empty), 10m, null));
        }

        [TestMethod]
        public void ElPrecioDeCatalogoEsElRecomendado()
        {
            // Catalogue in EUR valid today (an expired 25 kg price is left out); the minimum is still calculated.
            InsertarArticulo("6T06A2", "007", 1m, 2m);
            // Cost is 1 x 2 x 1.05 = 2.1, so the minimum is 2.1 + 1 = 3.1. The recommended amount
            // of 9 is replaced by the catalogue.
            InsertarCalculo(32001, new short[0], (0m, null, Importe, 1m, Importe, 9m));
            // Every tier k gets a catalogue price of k / 1000 valid until tomorrow. The 2019 row
            // and the USD row must not change the EUR result.
            Ejecutar(@"INSERT INTO m3.preciocatalogo SELECT '6T06A2', 'EUR', k, '2020-01-01', current_date + 1, k / 1000.0 FROM unnest(@p0) k;
                       INSERT INTO m3.preciocatalogo VALUES ('6T06A2', 'EUR', 25, '2019-01-01', '2019-12-31', 7), ('6T06A2', 'USD', 25, '2020-01-01', current_date, 8);",
                Escalados);

            var precios = api.CalcularPrecios(Parametros(32001, "6T06A2"));

            Assert.IsTrue(precios.EsPrecioCatalogo);
            CollectionAssert.AreEquivalent(Escalados, precios.Recomendado.Keys.ToArray());
            // The recommended price per tier is the catalogue value, for example 25 / 1000 = 0.025
            // for tier 25.
            Assert.IsTrue(Escalados.All(k => precios.Recomendado[k] == k / 1000m), string.Join(" ", precios.Recomendado.Values));
            TodosLosEscalados(3.1m, precios.Minimo);
        }

        [TestMethod]
        public void PreciosEnOtraMoneda()
        {
            // Plant 16 costs are in CZK (0.04 EUR each): 50 x 1.05 x 0.04 = 2.1 EUR; in USD at 1.2 every calculated price
            // is converted, but a USD catalogue price is taken as it stands.
            InsertarArticulo("6T06A3", "016", 1m, 50m);
            InsertarCalculo(32001, new short[0], (0m, null, Importe, 1m, Importe, 2m));
            // Rate row for CZK, which the base cleanup deletes by currency code.
            Ejecutar("INSERT INTO shared.moneda VALUES ('CZK', 0.04, localtimestamp)");

            var precios = api.CalcularPrecios(Parametros(32001, "6T06A3", 16, "USD", 1.2m));

            // 50 CZK x 1.05 x 0.04 = 2.1 EUR, then x 1.2 = 2.52 USD.
            Assert.AreEqual(2.52m, precios.CosteMaterial);
            TodosLosEscalados(2.52m, precios.Coste);
            // Minimum (2.1 + 1) x 1.2 = 3.72, recommended (2.1 + 2) x 1.2 = 4.92.
            TodosLosEscalados(3.72m, precios.Minimo);
            TodosLosEscalados(4.92m, precios.Recomendado);

            // The USD catalogue price ends today and is still applied on the next call, so an end
            // date equal to today counts as valid.
            Ejecutar("INSERT INTO m3.preciocatalogo SELECT '6T06A3', 'USD', k, '2020-01-01', current_date, 5 FROM unnest(@p0) k", Escalados);
            precios = api.CalcularPrecios(Parametros(32001, "6T06A3", 16, "USD", 1.2m));

            // The catalogue's 5 is not multiplied by 1.2, while the minimum keeps its converted
            // 3.72.
            TodosLosEscalados(5m, precios.Recomendado);
            TodosLosEscalados(3.72m, precios.Minimo);
        }

        [TestMethod]
        public void ListasDeNegociosPolimerosYAplicaciones()
        {
            // Business 32001 proposes offer data (third column true). Tubo has processes EXT and
            // INY and lists Film as compatible. Hilo belongs to business 32002.
            Ejecutar(@"INSERT INTO ofertas.negocio VALUES (32001, 'T06 Plásticos', true), (32002, 'T06 Fibras', false);
                       INSERT INTO ofertas.polimero VALUES (32002, 'T06 PP'), (32001, 'T06 ABS');
                       INSERT INTO ofertas.aplicacion (idnegocio, descripcion, esarticulopulverizado) VALUES (32001, 'Tubo', false), (32001, 'Film', true), (32002, 'Hilo', false);
                       INSERT INTO ofertas.aplicacion_proceso SELECT idaplicacion, p FROM ofertas.aplicacion, unnest(ARRAY['EXT', 'INY']) p WHERE descripcion = 'Tubo';
                       INSERT INTO ofertas.aplicacion_aplicacioncompatible SELECT t.idaplicacion, f.idaplicacion
                         FROM ofertas.aplicacion t, ofertas.aplicacion f WHERE t.descripcion = 'Tubo' AND f.descripcion = 'Film';");

            // Other businesses may exist in the database, so the list is filtered to the test ids
            // and sorted by id before comparing.
            var negocios = new NegocioAPI().ObtenerNegocios().Where(n => n.IdNegocio >= 32001).OrderBy(n => n.IdNegocio).ToList();
            CollectionAssert.AreEqual(new[] { "T06 Plásticos", "T06 Fibras" }, negocios.Select(n => n.Descripcion).ToArray());
            Assert.IsTrue(negocios[0].ProponerDatosOferta);

            var polimeros = api.ObtenerPolimeros().Where(p => p.IdPolimero >= 32001).ToList();
            // Polymers were inserted as 32002 PP and then 32001 ABS, and are expected back with
            // ABS first.
            CollectionAssert.AreEqual(new[] { "T06 ABS", "T06 PP" }, polimeros.Select(p => p.Descripcion).ToArray());

            var aplicaciones = api.ObtenerAplicaciones(32001);
            // Only business 32001's applications are returned, with Film ahead of Tubo although
            // Tubo was inserted first.
            CollectionAssert.AreEqual(new[] { "Film", "Tubo" }, aplicaciones.Select(a => a.Descripcion).ToArray());
            Assert.IsTrue(aplicaciones[0].EsArticuloPulverizado);
            // Tubo's processes are compared in any order; its one compatible application resolves
            // to Film's description.
            CollectionAssert.AreEquivalent(new[] { "EXT", "INY" }, aplicaciones[1].Procesos.Select(p => p.IdProceso).ToArray());
            Assert.AreEqual("Film", aplicaciones[1].AplicacionCompatibles.Single().AplicacionCompatible.Descripcion);
            Assert.AreEqual(0, aplicaciones[0].AplicacionCompatibles.Count);
        }

        [TestMethod]
        public void LosEscaladosDePulverizadoQuedanFueraDelCalculo()
        {
            // Powder tiers (5, 10, 15) are left out of the calculation's tiers and of its value grid.
            Ejecutar(@"INSERT INTO ofertas.escaladokg SELECT k, 'T06', k, k < 25 FROM unnest(ARRAY[5, 10, 15, 25, 50]::smallint[]) k ON CONFLICT DO NOTHING;
                       INSERT INTO ofertas.aplicacion (idnegocio, descripcion) VALUES (32001, 'Tubo');");
            // Tiers 5, 10 and 15 are inserted with the powder flag (k < 25). ON CONFLICT keeps
            // rows that already exist, and the cleanup only deletes the rows described 'T06'.
            InsertarCalculo(32001, new short[0], (0m, null, Importe, 1m, Importe, 2m));
            var calculo = api.ObtenerCalculo(32001);

            var escalados = api.ObtenerEscaladosKg().Select(e => e.IdEscaladoKg).ToList();
            var rejilla = api.ObtenerValoresCriterioBase(calculo.IdCalculo, 32001, null, null, null, 2);

            CollectionAssert.IsSubsetOf(new short[] { 25, 50 }, escalados);
            // The first three powder tiers must be missing from ObtenerEscaladosKg, while 25 and
            // 50 are present.
            CollectionAssert.AreEqual(new short[0], escalados.Intersect(ListaEscaladosKg.EscaladosKgPulverizados.Take(3)).ToArray());
            CollectionAssert.IsSubsetOf(new short[] { 25, 50 }, rejilla.Columnas.Keys.ToArray());
            // The grid must have no powder tier among its columns and none in the rows of
            // application Tubo, which still has tier 25.
            Assert.IsFalse(rejilla.Columnas.Keys.Any(ListaEscaladosKg.EsEscaladoPulverizado));
            var filas = rejilla.Valores.Rows.Cast<System.Data.DataRow>().Where(r => (string)r["Aplicacion"] == "Tubo").ToList();
            Assert.IsFalse(filas.Any(r => ListaEscaladosKg.EsEscaladoPulverizado((short)r["IdEscaladoKg"])));
            Assert.IsTrue(filas.Any(r => (short)r["IdEscaladoKg"] == 25));
        }
    }
}
