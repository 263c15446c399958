/*
 * Checks rules of ArticuloSharedAPI and DivisaSharedAPI without inserting any rows: the brand
 * prefix chosen for a trade name, the article code printed on delivery notes, and conversion
 * within one currency. The class does not derive from PruebaBaseDatos, so no cleanup runs around
 * these tests.
 */
using FENREVIA.Shared.Negocio.API;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Shared.Negocio.Tests
{
    [TestClass]
    public class ArticuloSharedAPITests
    {
        private readonly ArticuloSharedAPI api = new ArticuloSharedAPI();

        [TestMethod]
        public void NombreComercialPorMarca()
        {
            // The same description gets different brand prefixes depending on the code's first
            // digit, the second argument and the group, as these cases show.
            Assert.AreEqual("ALCOLOR Barniz", api.NombreComercial("0123", "OTRA", "", "ZTENY", "Barniz"));
            Assert.AreEqual("ALCOLOR Barniz", api.NombreComercial("6123", "COLP110", "", "ZIGL", "Barniz"));
            Assert.AreEqual("ADERSOL Barniz", api.NombreComercial("9001", "NPVC10", "", "ZIGL", "Barniz"));
            Assert.AreEqual("CROMOFIX Barniz", api.NombreComercial("9001", "OABS110", "", "ZMASB", "Barniz"));
            // Classification LG alone, padded with spaces, gives REINVENT, and the description is
            // trimmed before the brand is put in front.
            Assert.AreEqual("REINVENT Barniz", api.NombreComercial("", "", " LG ", "", " Barniz "));
        }

        [TestMethod]
        public void NombreComercialSinMarcaDevuelveLaDescripcion()
        {
            // Group outside the list, missing code, and a "0" article whose technology is not Ibi's.
            Assert.AreEqual("Barniz", api.NombreComercial("6123", "COLP110", "", "ZOAN", "Barniz "));
            Assert.AreEqual("Barniz", api.NombreComercial(null, "COLP110", null, "ZIGL", "Barniz"));
            // A code starting with 0 paired with NPVC10 gets no brand, while 9001 with NPVC10 and
            // ZIGL gets ADERSOL above.
            Assert.AreEqual("Barniz", api.NombreComercial("0123", "NPVC10", "", "ZIGL", "Barniz"));
            // A null description comes back as an empty string, not null.
            Assert.AreEqual(string.Empty, api.NombreComercial("1123", "COLP110", "", "ZIGL", null));
        }

        [TestMethod]
        public void CodigoArticuloAlbaran()
        {
            // The code is trimmed, and a leading 7 is split off with a hyphen.
            Assert.AreEqual("7-1234", api.CodigoArticuloAlbaran(" 71234 "));
            // A leading 9 is dropped.
            Assert.AreEqual("1234", api.CodigoArticuloAlbaran("91234"));
            Assert.AreEqual("61234", api.CodigoArticuloAlbaran(" 61234"));
            // Whitespace-only input comes back untrimmed, and null stays null.
            Assert.AreEqual("  ", api.CodigoArticuloAlbaran("  "));
            Assert.IsNull(api.CodigoArticuloAlbaran(null));
        }

        [TestMethod]
        public void ImporteEnLaMismaDivisaNoCambia()
        {
            // The one-argument overload returns the amount unchanged.
            Assert.AreEqual(123.45m, new DivisaSharedAPI().ObtenerImporteOtraDivisa(123.45m));
        }
    }
}
