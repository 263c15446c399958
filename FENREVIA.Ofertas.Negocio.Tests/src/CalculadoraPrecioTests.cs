/*
 * Checks CalculadoraPrecio.CalcularPrecios on in-memory configurations, with no database. Each
 * test builds a ConfiguracionCalculo with one open cost band and one base value for every tier,
 * adds polymer, area, kg-adjustment or criteria rows, and calls the calculator with a default cost
 * of 10. The expected prices trace the order in which the adjustments are applied, the errors
 * thrown for incomplete configurations, and how warnings, catalogue prices and currency change the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.Ofertas.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Ofertas.Negocio.Tests
{
    [TestClass]
    public class CalculadoraPrecioTests
    {
        /// <summary>
        /// Price types and value types, in the form stored in Calculo_Valores and the adjustment
        /// rows.
        /// </summary>
        private const short Minimo = 1, Recomendado = 2;
        private const short Fijo = 1, Importe = 2, Porcentaje = 3;
        private static readonly short[] Escalados = ListaEscaladosKg.EscaladosKg.ToArray();

        /// <summary>
        /// The default article parameters are EUR at rate 1, so prices stay in the cost's currency
        /// unless a test passes another rate.
        /// </summary>
        private static ParametrosCalculoPrecio Parametros(string moneda = "EUR", decimal cambio = 1)
        {
            return new ParametrosCalculoPrecio { IdArticulo = "700111", IdAplicacion = 2, IdPolimero = 1, IdArea = "A1", Moneda = moneda, MonedaValorCambio = cambio };
        }

        /// <summary>
        /// One cost band from 0 without end; base values for every tier of both price types.
        /// </summary>
        private static ConfiguracionCalculo Configuracion(short tipoValorBase, decimal valorBase, params short[] criterios)
        {
            // Band 7 starts at 0 and has no ValorHasta, so it covers the default cost of 10; each
            // base value below points to it.
            var calculo = new Calculo { IdCalculo = 1, IdNegocio = 1 };
            calculo.EscaladosCoste.Add(new Calculo_EscaladoCoste { IdCalculo_EscaladoCoste = 7, IdCalculo = 1, ValorDesde = 0 });
            foreach (var c in criterios)
            {
                calculo.Criterios.Add(new Calculo_Criterio { IdCalculo = 1, IdCriterio = c });
            }
            // Every tier gets one minimum row and one recommended row for application 2, all with
            // the same value type and value.
            return new ConfiguracionCalculo
            {
                Calculo = calculo,
                ValoresBase = Escalados.SelectMany(e => new[] { Minimo, Recomendado }.Select(t => new Calculo_Valores
                {
                    IdCalculo = 1, IdCalculo_EscaladoCoste = 7, IdAplicacion = 2, IdEscaladoKg = e, IdTipoPrecio = t, IdTipoValor = tipoValorBase, Valor = valorBase
                })).ToList(),
                ValoresAjusteEscaladoKg = new List<Calculo_EscaladoKg>(),
                ValoresAreas = new List<Calculo_Area>(),
                ValoresPolimeros = new List<Calculo_Polimero>()
            };
        }

        /// <summary>
        /// Defaults to a cost of 10, no cost warnings and no catalogue prices.
        /// </summary>
        private static DatosPrecioCalculado Calcular(ConfiguracionCalculo cfg, ParametrosCalculoPrecio p = null, decimal coste = 10m, string warnings = null, Dictionary<short, decimal> catalogo = null)
        {
            return new CalculadoraPrecio().CalcularPrecios(p ?? Parametros(), coste, warnings, catalogo, cfg);
        }

        [TestMethod]
        public void CriterioBaseSegunTipoDeValor()
        {
            // With a cost of 10, a fixed 20 gives 20, an amount of 2 gives 10 + 2 = 12, and a
            // percentage of 20 gives 10 x 1.2 = 12.
            Assert.AreEqual(20m, Calcular(Configuracion(Fijo, 20m)).Recomendado[25]);
            Assert.AreEqual(12m, Calcular(Configuracion(Importe, 2m)).Minimo[1000]);
            Assert.AreEqual(12m, Calcular(Configuracion(Porcentaje, 20m)).Recomendado[20000]);
            // An application without base values gets no prices.
            var sinValores = Calcular(Configuracion(Fijo, 20m), new ParametrosCalculoPrecio { IdAplicacion = 9, Moneda = "EUR" });
            // Costs are still returned for 10 tiers even though the recommended prices are empty.
            Assert.AreEqual(0, sinValores.Recomendado.Count);
            Assert.AreEqual(10, sinValores.Coste.Count);
        }

        [TestMethod]
        public void CriteriosPolimeroDistribuidorAreaYComision()
        {
            // The four criterion ids turn on the polymer, area and increase steps. The base is a
            // fixed 100 for every tier.
            var cfg = Configuracion(Fijo, 100m, 2, 3, 5, 6);
            cfg.ValoresPolimeros.Add(new Calculo_Polimero { IdEscaladoKg = 25, IdTipoPrecio = Recomendado, IdTipoValor = Importe, Valor = 10m });
            cfg.ValoresPolimeros.Add(new Calculo_Polimero { IdEscaladoKg = 50, IdTipoPrecio = Recomendado, IdTipoValor = Porcentaje, Valor = 10m });
            cfg.ValoresPolimeros.Add(new Calculo_Polimero { IdEscaladoKg = 100, IdTipoPrecio = Recomendado, IdTipoValor = Fijo, Valor = 1m });
            cfg.ValoresAreas.Add(new Calculo_Area { IdEscaladoKg = 200, IdTipoPrecio = Recomendado, IdTipoValor = Importe, Valor = 5m });
            var p = Parametros();
            p.IncrementoNoDistribuidor = 10m;
            p.Comision = 50m;

            // Tier 25: 100 + 10 = 110, then x 1.1 = 121, then x 1.5 = 181.5. Tier 50 reaches the
            // same 181.5 by adding 10%. Tier 100 expects 165, which is 100 x 1.1 x 1.5, so its
            // fixed-type polymer row leaves 100 unchanged. Tier 200: 110 + 5 = 115, then x 1.5 =
            // 172.5.
            var precios = Calcular(cfg, p);

            // base 100, polymer, then +10% distributor, then area, then +50% commission
            Assert.AreEqual(181.5m, precios.Recomendado[25]);
            Assert.AreEqual(181.5m, precios.Recomendado[50]);
            Assert.AreEqual(165m, precios.Recomendado[100]);
            Assert.AreEqual(172.5m, precios.Recomendado[200]);
            // The minimum has no polymer or area rows, so it gets 100 x 1.1 x 1.5 = 165.
            Assert.AreEqual(165m, precios.Minimo[25]);
        }

        [TestMethod]
        public void AjusteEscaladoKgEncadenadoDesdeLaBase()
        {
            // Criterion 4 with base tier 100. Below 100 each tier adds 1 to its larger neighbour;
            // above 100 each tier takes 10% off its smaller neighbour.
            var cfg = Configuracion(Fijo, 100m, 4);
            cfg.Calculo.IdEscaladoKgBase = 100;
            foreach (var e in Escalados.Where(e => e != 100))
            {
                cfg.ValoresAjusteEscaladoKg.Add(new Calculo_EscaladoKg { IdEscaladoKg = e, IdAplicacion = 2, IdTipoPrecio = Recomendado, IdTipoValor = e < 100 ? Importe : Porcentaje, Valor = e < 100 ? 1m : -10m });
            }

            var precios = Calcular(cfg);

            // Expected chain: 50 is 100 + 1 = 101 and 25 is 102; 200 is 100 x 0.9 = 90 and 500 is
            // 90 x 0.9 = 81.
            Assert.AreEqual(100m, precios.Recomendado[100]);
            Assert.AreEqual(101m, precios.Recomendado[50]);
            Assert.AreEqual(102m, precios.Recomendado[25]);
            Assert.AreEqual(90m, precios.Recomendado[200]);
            Assert.AreEqual(81m, precios.Recomendado[500]);
            // Without adjustment rows for the minimum the chain breaks on both sides of the base.
            Assert.IsFalse(precios.Minimo.ContainsKey(50));
            // The base tier keeps its base value even when no adjustment rows exist.
            Assert.AreEqual(100m, precios.Minimo[100]);
        }

        [TestMethod]
        public void ErroresDeConfiguracion()
        {
            // Criterion 4 without IdEscaladoKgBase is expected to throw. So is a single band
            // ending at 5 when the cost is 10.
            var sinBase = Configuracion(Fijo, 100m, 4);
            Assert.ThrowsException<ApplicationException>(() => Calcular(sinBase));

            var sinTramo = Configuracion(Fijo, 100m);
            sinTramo.Calculo.EscaladosCoste.Single().ValorHasta = 5m;
            Assert.ThrowsException<ApplicationException>(() => Calcular(sinTramo));
        }

        [TestMethod]
        public void AvisosDelCosteDejanSinPrecios()
        {
            // A cost warning yields no minimum or recommended prices, and the warning text is
            // passed through unchanged.
            var precios = Calcular(Configuracion(Fijo, 20m), warnings: "sin estructura");
            Assert.AreEqual(0, precios.Minimo.Count + precios.Recomendado.Count);
            Assert.AreEqual("sin estructura", precios.WarningsCosteMaterial);
        }

        [TestMethod]
        public void PrecioCatalogoYCambioDeMoneda()
        {
            var catalogo = new Dictionary<short, decimal> { { 25, 30m } };

            // At rate 2, the cost of 10 becomes 20 and the minimum (10 + 2) x 2 = 24. The
            // recommended price is the catalogue's 30, taken as it stands.
            var precios = Calcular(Configuracion(Importe, 2m), Parametros("USD", 2m), catalogo: catalogo);

            Assert.IsTrue(precios.EsPrecioCatalogo);
            Assert.AreEqual(30m, precios.Recomendado[25]);
            // Only catalogue tiers get a recommended price, so the single tier 25 gives a count of
            // 1.
            Assert.AreEqual(1, precios.Recomendado.Count);
            Assert.AreEqual(24m, precios.Minimo[25]);
            Assert.AreEqual(20m, precios.Coste[25]);
            Assert.AreEqual(20m, precios.CosteMaterial);

            // Without the catalogue, the recommended price is calculated as the minimum is: 24.
            var calculado = Calcular(Configuracion(Importe, 2m), Parametros("USD", 2m));
            Assert.AreEqual(24m, calculado.Recomendado[25]);
        }
    }
}
