/*
 * Checks ArticuloSharedAPI against rows each test writes into the m3 and shared schemas. Every
 * test inserts its rows with Ejecutar and then asserts on lookups by code, by pattern and by
 * prefix, and on cost and plant derivations. PruebaBaseDatos deletes all article codes shaped like
 * '_T10%' before and after each test, so each test sees only its own rows.
 */
using System;
using System.Linq;
using FENREVIA.Shared.Negocio.API;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Shared.Negocio.Tests
{
    [TestClass]
    public class ArticuloBaseDatosTests : PruebaBaseDatos
    {
        private readonly ArticuloSharedAPI api = new ArticuloSharedAPI();

        [TestMethod]
        public void NombreComercialTomaElSubgrupoDeM3()
        {
            // Only 6T10A1 gets classification LG; 6T10A9 has no m3 row, so the second assertion
            // shows the fallback to the plain description.
            Ejecutar("INSERT INTO m3.articulo (idarticulo, clasificacion) VALUES ('6T10A1', 'LG')");

            Assert.AreEqual("REINVENT Barniz", api.NombreComercial("6T10A1", "X", "ZOAN", "Barniz"));
            Assert.AreEqual("Barniz", api.NombreComercial("6T10A9", "X", "ZOAN", "Barniz"));
        }

        [TestMethod]
        public void PlantaYCodigoInterno()
        {
            // 6T10A1 has two kit codes, one for plant 009 (the article's own plant) and one for
            // 007; 6T10A2 has a null plant and no kit row.
            Ejecutar(@"INSERT INTO m3.articulo (idarticulo, planta) VALUES ('6T10A1', '009'), ('6T10A2', NULL);
                       INSERT INTO shared.articulo_kit VALUES ('6T10A1', '6T10K1', '009'), ('6T10A1', '6T10K7', '007')");

            // The text plant '009' reads as the number 9.
            Assert.AreEqual((short)9, api.ObtenerPlanta("6T10A1"));
            // Only the kit row whose plant matches the article's plant 009 is chosen, so 6T10K7
            // (plant 007) is passed over.
            Assert.AreEqual("6T10K1", api.CodigoArticuloInterno("6T10A1"));
            // With no kit row, the article's own code comes back.
            Assert.AreEqual("6T10A2", api.CodigoArticuloInterno("6T10A2"));
        }

        [TestMethod]
        public void PlantaPorDefectoEsLaUno()
        {
            // A non-numeric plant ('X') and a missing article (6T10A9) both fall back to plant 1.
            Ejecutar("INSERT INTO m3.articulo (idarticulo, planta) VALUES ('6T10A2', 'X')");

            Assert.AreEqual((short)1, api.ObtenerPlanta("6T10A2"));
            Assert.AreEqual((short)1, api.ObtenerPlanta("6T10A9"));
        }

        [TestMethod]
        public void CosteMaterialesConAvisos()
        {
            // Component C1 costs 10 until a later price; C2 has no cost of type 4.
            Ejecutar(@"INSERT INTO m3.estructura VALUES ('6T10A1', '009', 'FAB', '6T10C1', 0.6), ('6T10A1', '009', 'FAB', '6T10C2', 0.4);
                       INSERT INTO m3.coste VALUES ('6T10C1', '009', '4', '2020-01-01', 10), ('6T10C1', '009', '4', '2999-01-01', 20),
                                                   ('6T10C2', '009', '3', '2020-01-01', 5)");

            string avisos;
            // Only C1's type-4 price of 10 from 2020 applies, because the 2999 row lies in the
            // future, giving 0.6 × 10 = 6 for that line. C2 has only a type-3 cost, adds no type-4
            // cost and is named in the warnings.
            Assert.AreEqual(6.3m, api.CosteMateriales("6T10A1", 9, out avisos));
            StringAssert.Contains(avisos, "6T10C2");
        }

        [TestMethod]
        public void CosteMaterialesPorTipoSinDetalleYSinEstructura()
        {
            Ejecutar(@"INSERT INTO m3.estructura VALUES ('6T10A1', '009', 'FAB', '6T10C2', 0.4);
                       INSERT INTO m3.coste VALUES ('6T10C2', '009', '3', '2020-01-01', 5), ('6T10A1', '009', '3', '2020-01-01', 7)");

            string avisos;
            // With cost type 3 the structure line gives 0.4 × 5 = 2, and a structure whose every
            // component has a cost leaves the warnings empty.
            Assert.AreEqual(2m, api.CosteMateriales("6T10A1", 9, "3", "FAB", new DateTime(2021, 1, 1), true, null, out avisos));
            Assert.AreEqual("", avisos);
            // With the boolean false, the asserted 7.7 equals the article's own type-3 cost 7
            // raised by the factor 0.1 (7 × 1.1).
            Assert.AreEqual(7.7m, api.CosteMateriales("6T10A1", 9, "3", "FAB", null, false, 0.1m, out avisos));
            // An unknown structure type XYZ yields 0 and a warning naming it, rather than an
            // exception.
            Assert.AreEqual(0m, api.CosteMateriales("6T10A1", 9, "3", "XYZ", null, true, null, out avisos));
            StringAssert.Contains(avisos, "Sin estructura XYZ");
        }

        [TestMethod]
        public void BusquedasDeArticulos()
        {
            Ejecutar(@"INSERT INTO shared.articulo (idarticulo, nombre, descripcion) VALUES ('6T10A1', 'Uno', 'Barniz T10 azul'), ('6T10A2', 'Dos', 'Barniz T10 rojo');
                       INSERT INTO m3.articulo (idarticulo, nombre, descripcion, kit) VALUES ('6T10A1', 'Uno M3', 'Barniz azul', true), ('6T10A2', 'Dos M3', 'Barniz rojo', false)");

            // The shared filter finds "T10" inside the descriptions and returns both rows;
            // AreEquivalent leaves their order open.
            CollectionAssert.AreEquivalent(new[] { "6T10A1", "6T10A2" }, api.GetFiltroArticulos("T10").Select(a => a.IdArticulo).ToList());
            Assert.AreEqual("Dos", api.ObtenerArticulo("6T10A2").Nombre);
            Assert.AreEqual("6T10A1", api.ObtenerArticuloPorPatron("T10 azul").IdArticulo);
            // "Barniz T10" matches both rows, so a pattern that is not unique gives null instead
            // of the first hit.
            Assert.IsNull(api.ObtenerArticuloPorPatron("Barniz T10"));

            // The m3 filter is checked in order (AreEqual); only the ids contain "6T10", since the
            // m3 descriptions lack it.
            CollectionAssert.AreEqual(new[] { "6T10A1", "6T10A2" }, api.GetFiltroArticulosM3("6T10").Select(a => a.IdArticulo).ToList());
            var m3 = api.ObtenerArticuloM3("6T10A1");
            Assert.IsTrue(m3.KIT);
            Assert.AreEqual("Uno M3", m3.Nombre);
            Assert.AreEqual("Dos M3", api.ObtenerArticuloPorPatronM3("6T10A2").Nombre);
            // "6T10A" is a prefix of both codes, so the m3 pattern lookup also returns null when
            // more than one article matches.
            Assert.IsNull(api.ObtenerArticuloPorPatronM3("6T10A"));
        }

        [TestMethod]
        public void BusquedasDeGrupos()
        {
            Ejecutar(@"INSERT INTO m3.grupoproducto VALUES ('T10GP1', 'Masterbatch', 'L1'), ('T10GP2', 'Otros', 'L2');
                       INSERT INTO m3.grupotecnologico VALUES ('T10GT1', 'Color'), ('T10GT2', 'Aditivo')");

            // Both product groups share the prefix T10GP, and their order is left open.
            CollectionAssert.AreEquivalent(new[] { "T10GP1", "T10GP2" }, api.SeleccionarGrupoProducto("T10GP").Select(g => g.GrupoProducto).ToList());
            Assert.AreEqual("L2", api.ObtenerGrupoArticulo("T10GP2").Linea);
            // Rows outside this test may also be described as Aditivo, so the result is narrowed
            // to T10 codes before Single.
            Assert.AreEqual("T10GT2", api.SeleccionarGrupoTecnologico("Aditivo").Single(g => g.GrupoTecnologico.StartsWith("T10")).GrupoTecnologico);
            Assert.AreEqual("Color", api.ObtenerGrupoTecnologico("T10GT1").Descripcion);
            // A partial code such as T10GT finds no group.
            Assert.IsNull(api.ObtenerGrupoTecnologico("T10GT"));
        }

        [TestMethod]
        public void LotesDeM3()
        {
            // The rows hold two lots of 6T10A1, one with null references and quality fields, and a
            // lot L001 repeated under 6T10A2.
            Ejecutar(@"INSERT INTO m3.lote VALUES ('6T10A1', 'L001', 'S', 'P1', 3, 'R1', 'R2', 'O', 'OK', '20'),
                                                  ('6T10A1', 'L002', 'N', 'P2', 4, NULL, NULL, NULL, NULL, '30'),
                                                  ('6T10A2', 'L001', 'S', 'P3', 5, NULL, NULL, NULL, NULL, '20')");

            var lote = api.ObtenerLoteM3("6T10A1", "L001");
            Assert.AreEqual(3, lote.Linea);
            Assert.AreEqual("OK", lote.ControlCalidad);
            // An unknown lot of a known article gives null.
            Assert.IsNull(api.ObtenerLoteM3("6T10A1", "L009"));
            var lotes = api.SeleccionarLotesM3("6T10A1", "L00").ToList();
            // Only 6T10A1's lots starting with L00 come back, in lot order, so 6T10A2's L001 is
            // left out.
            CollectionAssert.AreEqual(new[] { "L001", "L002" }, lotes.Select(l => l.Lote).ToList());
            // A null Referencia1 in the database is returned as an empty string.
            Assert.AreEqual("", lotes[1].Referencia1);
        }
    }
}
