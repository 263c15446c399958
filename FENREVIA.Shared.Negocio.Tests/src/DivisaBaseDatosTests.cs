/*
 * Checks currency listing and conversion in DivisaSharedAPI against QQ-coded currencies inserted
 * before each test, including one with rate 0 and one with a null rate.
 */
using System.Linq;
using FENREVIA.Shared.Negocio.API;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Shared.Negocio.Tests
{
    [TestClass]
    public class DivisaBaseDatosTests : PruebaBaseDatos
    {
        private readonly DivisaSharedAPI api = new DivisaSharedAPI();

        [TestInitialize]
        public void Monedas()
        {
            Ejecutar(@"INSERT INTO shared.moneda VALUES ('QQB', 0.5, '2024-01-01'), ('QQA', 1.1, '2024-01-01'),
                       ('QQC', 0, '2024-01-01'), ('QQN', NULL, '2024-01-01')");
        }

        [TestMethod]
        public void DivisasYCambio()
        {
            // The currencies come back sorted by code, whatever the insert order.
            CollectionAssert.AreEqual(new[] { "QQA", "QQB", "QQC", "QQN" }, api.ObtenerDivisas().Select(m => m.Divisa).Where(d => d.StartsWith("QQ")).ToList());
            Assert.AreEqual(0.5m, api.ObtenerDivisa("QQB").ValorCambio);
            // 100 at QQA's rate 1.1 against QQB's rate 0.5 gives 100 × 1.1 / 0.5 = 220.
            Assert.AreEqual(220m, api.ObtenerImporteOtraDivisa(100m, "QQA", "QQB"));
        }

        [TestMethod]
        public void CambioSinTasa()
        {
            // A target rate of 0 gives 0 instead of a division error.
            Assert.AreEqual(0m, api.ObtenerImporteOtraDivisa(100m, "QQA", "QQC"));
            // A null rate leaves the amount as it is.
            Assert.AreEqual(100m, api.ObtenerImporteOtraDivisa(100m, "QQN"));
            // Converting an unknown code to itself returns the amount.
            Assert.AreEqual(100m, api.ObtenerImporteOtraDivisa(100m, "QQZ", "QQZ"));
        }
    }
}
