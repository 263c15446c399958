/*
 * Unit tests of the offer model's in-memory calculations, with no database: the kg tiers an offer
 * uses, a line's estimated amount and value added, and the validity dates.
 */
using System;
using System.Collections.Generic;
using FENREVIA.Ofertas.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Ofertas.Negocio.Tests
{
    [TestClass]
    public class OfertaTests
    {
        /// <summary>
        /// Each tier is priced at one tenth of its kg, so tier 100 costs 10 and tier 5 costs 0.5.
        /// </summary>
        private static OfertaLinea Linea(decimal? precioUnico, params short[] escalados)
        {
            var linea = new OfertaLinea { PrecioUnico = precioUnico };
            foreach (var e in escalados)
            {
                linea.OfertaLineaPrecios.Add(new OfertaLineaPrecio { IdEscaladoKg = e, Valor = e / 10m });
            }
            return linea;
        }

        [TestMethod]
        public void EscaladosKgDeLaOferta()
        {
            var oferta = new Oferta();
            oferta.OfertaLineas.Add(Linea(null, 100, 25));
            oferta.OfertaLineas.Add(Linea(0m, 50, 25));
            oferta.OfertaLineas.Add(Linea(3m, 500));

            // Tiers come back distinct and sorted across all lines. Tier 500 of the line with
            // single price 3 does not appear, and 0 does. An offer with no lines gives an empty
            // list.
            CollectionAssert.AreEqual(new List<short> { 0, 25, 50, 100 }, oferta.ObtenerListaEscaladosKg());
            CollectionAssert.AreEqual(new List<short>(), new Oferta().ObtenerListaEscaladosKg());
            Assert.IsTrue(ListaEscaladosKg.EsEscaladoPulverizado("10"));
            Assert.IsFalse(ListaEscaladosKg.EsEscaladoPulverizado((short)25));
            Assert.IsTrue(ListaEscaladosKg.EsEscaladoEstandar("20000"));
            Assert.IsFalse(ListaEscaladosKg.EsEscaladoEstandar("40000"));
        }

        [TestMethod]
        public void ImporteEstimadoUsaElEscaladoAlcanzado()
        {
            var linea = Linea(null, 5, 100, 200);
            linea.CantidadEstimada = 150;
            linea.CosteMaterial = 4m;
            // A quantity of 150 reaches tier 100, priced 10, but not tier 200, so the amount is
            // 150 × 10 = 1500. Value added is 1500 − 150 × 4 of material cost = 900.
            Assert.AreEqual(1500m, linea.ImporteEstimadoCalculado);
            Assert.AreEqual(900m, linea.VAEstimadoCalculado);

            linea.CantidadEstimada = 4;
            // A quantity of 4 is below the lowest tier of 5, so there is no amount.
            Assert.IsNull(linea.ImporteEstimadoCalculado);

            var unico = Linea(2m, 5);
            unico.CantidadEstimada = 4;
            // With a single price, the amount is 4 × 2 = 8 even below tier 5.
            Assert.AreEqual(8m, unico.ImporteEstimadoCalculado);
        }

        [TestMethod]
        public void FechasDeVigencia()
        {
            var oferta = new Oferta { FechaCreacion = new DateTime(2026, 3, 17), MesesValidez = 2 };
            // In March, with 2 months of validity, delivery falls on the first of the month and
            // the end of validity on 31 May, the last day two months later.
            oferta.ActualizarFechas(new DateTime(2026, 3, 18));
            Assert.AreEqual(new DateTime(2026, 3, 1), oferta.FechaEntrega);
            Assert.AreEqual(new DateTime(2026, 5, 31), oferta.FechaFinVigencia);

            var spot = new Oferta { FechaEntrega = new DateTime(2026, 3, 17), MesesValidez = 1, EsOfertaSPOT = true };
            // For a SPOT offer, validity starts on the delivery date. The expected estimated end
            // is 16 May, one day short of two months after delivery.
            Assert.AreEqual(new DateTime(2026, 3, 17), spot.FechaInicioVigencia);
            Assert.AreEqual(new DateTime(2026, 5, 16), spot.FechaFinVigenciaEstimada);

            spot.FechaFinVigencia = new DateTime(2026, 4, 1);
            // An explicit end date replaces the estimate.
            Assert.AreEqual(new DateTime(2026, 4, 1), spot.FechaFinVigenciaEstimada);
        }
    }
}
