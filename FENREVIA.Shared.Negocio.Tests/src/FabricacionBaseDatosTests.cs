/*
 * Checks two parts of FabricacionSharedAPI. The first is machine selection by plant, phase,
 * sub-phase and an explicit machine list. The second is the kg/h lookup, which picks the most
 * specific m3.produccion row for a work center.
 */
using System.Collections.Generic;
using System.Linq;
using FENREVIA.Shared.Negocio.API;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Shared.Negocio.Tests
{
    [TestClass]
    public class FabricacionBaseDatosTests : PruebaBaseDatos
    {
        private readonly FabricacionSharedAPI api = new FabricacionSharedAPI();

        [TestMethod]
        public void SeleccionDeMaquinas()
        {
            // T10M1 to T10M4 are in plant 31001 with different sub-phases, T10M5 is in plant
            // 31002, and T10M6 has a null plant.
            Ejecutar(@"INSERT INTO shared.maquina VALUES ('T10M1', 'T10CT', 31001, 'Extrusión', NULL), ('T10M2', 'T10CT', 31001, 'Otros', 'Homogeneizacion'),
                       ('T10M3', 'T10CT', 31001, 'Otros', 'Secado'), ('T10M4', 'T10CT', 31001, 'Otros', 'Molienda'), ('T10M5', 'T10CT', 31002, 'Extrusión', NULL),
                       ('T10M6', 'T10CT', NULL, 'Extrusión', NULL)");

            var maquinas = api.SeleccionarMaquinas(new List<short> { 31001 }, new List<string> { FabricacionSharedAPI.FaseExtrusion, FabricacionSharedAPI.FaseOtros },
                new List<string> { FabricacionSharedAPI.SubFaseHomogeneizacion }, new List<string> { "T10M3" });
            // T10M1 passes with a null sub-phase, T10M2 matches Homogeneizacion, and T10M3
            // (Secado) passes only because it is named in the last list; T10M4 and T10M5 are left
            // out.
            CollectionAssert.AreEqual(new[] { "T10M1", "T10M2", "T10M3" }, maquinas.Select(m => m.IdMaquina).OrderBy(m => m).ToList());

            // No plant compares as plant 0; empty lists filter nothing.
            var sinPlanta = api.SeleccionarMaquinas(new List<short> { 0 }, null, new List<string>(), null).Select(m => m.IdMaquina).ToList();
            CollectionAssert.Contains(sinPlanta, "T10M6");
            CollectionAssert.DoesNotContain(sinPlanta, "T10M5");
            // With every filter null, all machines are eligible; IsSubsetOf allows other rows in
            // the database.
            CollectionAssert.IsSubsetOf(new[] { "T10M1", "T10M4", "T10M5", "T10M6" }, api.SeleccionarMaquinas(null, null, null, null).Select(m => m.IdMaquina).ToList());
        }

        [TestMethod]
        public void ProduccionKgH()
        {
            // The rows run from a general rate for the work center (100), through a group rate
            // (150), to one for a machine and article (200), plus a cleaning rate (50).
            Ejecutar(@"INSERT INTO m3.produccion (centrotrabajo, idmaquina, idarticulo, grupotecnologico, eslimpieza, kgh) VALUES
                       ('T10CT', NULL, NULL, NULL, false, 100), ('T10CT', NULL, NULL, 'GT1', false, 150), ('T10CT', 'T10M1', '6T10A1', NULL, false, 200),
                       ('T10CT', NULL, NULL, NULL, true, 50)");

            // Machine and article both match, so 200 wins over the group and general rows.
            Assert.AreEqual(200m, api.ObtenerProduccionKgH("6T10A1", "GT1", "T10M1", "T10CT", false));
            // A different machine misses the 200 row, so the GT1 group rate of 150 applies.
            Assert.AreEqual(150m, api.ObtenerProduccionKgH("6T10A1", "GT1", "T10M2", "T10CT", false));
            // Nothing specific matches, so the general 100 applies.
            Assert.AreEqual(100m, api.ObtenerProduccionKgH("6T10A2", "GT2", "T10M1", "T10CT", false));
            // With cleaning true, only the cleaning row counts.
            Assert.AreEqual(50m, api.ObtenerProduccionKgH("6T10A1", "GT1", "T10M1", "T10CT", true));
            // An unknown work center has no rate and gives null.
            Assert.IsNull(api.ObtenerProduccionKgH("6T10A1", "GT1", "T10M1", "T10CTX", false));
        }
    }
}
