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
            Ejecutar("INSERT INTO m3.articulo (idarticulo, clasificacion) VALUES ('6T10A1', 'LG')");

            Assert.AreEqual("REINVENT Barniz", api.NombreComercial("6T10A1", "X", "ZOAN", "Barniz"));
            Assert.AreEqual("Barniz", api.NombreComercial("6T10A9", "X", "ZOAN", "Barniz"));
        }
    }
}
