/*
 * Checks how offers are read back from the database after each test seeds a fixed set of rows
 * through InsertarOfertas. The rows are queried through OfertaAPI and, once, through a
 * RepositorioManager unit of work. The fields uno, dos and tres keep the generated offer ids, so
 * assertions compare by id rather than by fixed numbers. The web listings are expected to leave
 * out the historic copy of uno, to join article codes with a comma and a space, and to match
 * customer and article codes in any case.
 */
using System.Linq;
using FENREVIA.Ofertas.Negocio.API;
using FENREVIA.Ofertas.Negocio.Datos;
using FENREVIA.Ofertas.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Ofertas.Negocio.Tests
{
    [TestClass]
    public class OfertaBaseDatosTests : PruebaBaseDatos
    {
        private readonly OfertaAPI api = new OfertaAPI();

        /// <summary>
        /// Ids of the offers that InsertarOfertas creates. They are only meaningful after it has
        /// run in the current test.
        /// </summary>
        private int uno, dos, tres;

        /// <summary>
        /// Offers of T06C1: one with articles 6T06A1 and 6T06A2, one with 6T06A3, and a historic copy of the first;
        /// an offer of T06C2 with 6T06A2.
        /// </summary>
        private void InsertarOfertas()
        {
            // Business 32001 and both customers are inserted first, because every offer below
            // names them.
            Ejecutar("INSERT INTO ofertas.negocio VALUES (32001, 'T06', false); INSERT INTO shared.cliente (idcliente, nombre) VALUES ('T06C1', 'Cliente uno'), ('T06C2', 'Cliente dos');");
            uno = InsertarOferta("T06C1", 32001);
            InsertarLinea(uno, "6T06A1");
            InsertarLinea(uno, "6T06A2");
            dos = InsertarOferta("T06C1", 32001);
            InsertarLinea(dos, "6T06A3");
            // The third argument makes this offer a copy of uno. Its id is not kept, so the tests
            // see it only through the results it must be absent from.
            InsertarLinea(InsertarOferta("T06C1", 32001, uno), "6T06A2");
            tres = InsertarOferta("T06C2", 32001);
            InsertarLinea(tres, "6T06A2");
        }

        [TestMethod]
        public void OfertasWebPorClienteYArticulo()
        {
            InsertarOfertas();

            // Sorted by id because the API's own order is not asserted. The copy of uno also
            // belongs to T06C1 but must not appear, so the result is exactly uno and dos.
            var delCliente = api.SeleccionarOfertasWeb("T06C1", null).OrderBy(o => o.IdOferta).ToList();
            CollectionAssert.AreEqual(new[] { uno, dos }, delCliente.Select(o => o.IdOferta).ToArray());
            // An offer's articles arrive as one string: uno's two lines become "6T06A1, 6T06A2".
            CollectionAssert.AreEqual(new[] { "6T06A1, 6T06A2", "6T06A3" }, delCliente.Select(o => o.Articulos).ToArray());
            Assert.AreEqual("Cliente uno", delCliente[0].Cliente);
            // Fecha is compared with today's date, with no time part.
            Assert.AreEqual(System.DateTime.Today, delCliente[0].Fecha);

            // Filtering by article alone finds uno and tres, which both hold 6T06A2, and again
            // leaves out the copy that also holds it.
            var delArticulo = api.SeleccionarOfertasWeb(null, "6T06A2").OrderBy(o => o.IdOferta).ToList();
            CollectionAssert.AreEqual(new[] { uno, tres }, delArticulo.Select(o => o.IdOferta).ToArray());
            Assert.AreEqual("Cliente dos", delArticulo[1].Cliente);

            // Both filters apply together: of the offers with 6T06A2, only uno belongs to T06C1.
            CollectionAssert.AreEqual(new[] { uno }, api.SeleccionarOfertasWeb("T06C1", "6T06A2").Select(o => o.IdOferta).ToArray());
            // Codes typed in lower case find the same offers.
            CollectionAssert.AreEqual(new[] { uno }, api.SeleccionarOfertasWeb("t06c1", "6t06a2").Select(o => o.IdOferta).ToArray());

            // Searches on one unit of work leave its context usable for the next query.
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                // The arguments follow the same order as OfertaAPI.SeleccionarOfertas: business, a
                // date window of one year either side of now, then the description,
                // representative, customer, assistant and article filters, and the printed and
                // historic flags. The business here is 0. The count of 2 is uno and dos without
                // the copy.
                Assert.AreEqual(2, uow.Ofertas.FiltrarOfertas(0, System.DateTime.Now.AddYears(-1), System.DateTime.Now.AddYears(1), null, null, "T06C1", null, null, false, false).Count);
                // Filtering on the article through the same context gives uno and tres.
                Assert.AreEqual(2, uow.Ofertas.FiltrarOfertas(0, System.DateTime.Now.AddYears(-1), System.DateTime.Now.AddYears(1), null, null, null, null, "6T06A2", false, false).Count);
                // A third call on the same context still reads the right customer after the two
                // filter queries.
                Assert.AreEqual("T06C2", uow.Ofertas.Obtener(tres).IdCliente);
            }
        }

        [TestMethod]
        public void LineasDeUnaOferta()
        {
            InsertarOfertas();

            var lineas = api.SeleccionarLineasOfertaWeb(uno).OrderBy(l => l.IdLineaOferta).ToList();

            CollectionAssert.AreEqual(new[] { "6T06A1", "6T06A2" }, lineas.Select(l => l.Articulo).ToArray());
            CollectionAssert.AreEqual(new[] { "Descripción 6T06A1", "Descripción 6T06A2" }, lineas.Select(l => l.Descripcion).ToArray());
            // An unknown offer id yields an empty sequence, not an error.
            Assert.AreEqual(0, api.SeleccionarLineasOfertaWeb(-1).Count());
        }

        [TestMethod]
        public void PreciosDeUnaLinea()
        {
            // A powder article's line, priced from 5 kg, with a calculated recommended price.
            InsertarOfertas();
            // The decimals after the article are tier and price pairs given out of order: 50→3.8,
            // 5→4.1, 25→3.9 and 10→4. They read back sorted by tier.
            var linea = InsertarLinea(dos, "6T06A4", 50m, 3.8m, 5m, 4.1m, 25m, 3.9m, 10m, 4m);
            // ON CONFLICT DO NOTHING lets price type 2 already exist. The line then gets a
            // calculated price of type 2 at tier 25, and @p0 is the new line's id.
            Ejecutar(@"INSERT INTO ofertas.tipoprecio VALUES (2, 'T06') ON CONFLICT DO NOTHING;
                       INSERT INTO ofertas.ofertalineapreciocalculado (idofertalinea, idescaladokg, idtipoprecio, valor) VALUES (@p0, 25, 2, 3.5);
                       UPDATE ofertas.ofertalinea SET esarticulopulverizado = true WHERE idofertalinea = @p0;", linea);

            // The line is expected to come back with its tier prices, its calculated prices and
            // its offer's business loaded.
            var leida = api.ObtenerLineaOferta(linea);

            var precios = leida.OfertaLineaPrecios.OrderBy(p => p.IdEscaladoKg).ToList();
            CollectionAssert.AreEqual(new short[] { 5, 10, 25, 50 }, precios.Select(p => p.IdEscaladoKg).ToArray());
            CollectionAssert.AreEqual(new[] { 4.1m, 4m, 3.9m, 3.8m }, precios.Select(p => p.Valor).ToArray());
            Assert.IsTrue(leida.EsArticuloPulverizado);
            Assert.AreEqual(3.5m, leida.OfertaLineaPrecioCalculados.Single().Valor);
            Assert.AreEqual("T06", leida.Oferta.Negocio.Descripcion);
            // An unknown line id returns null.
            Assert.IsNull(api.ObtenerLineaOferta(-1));
        }
    }
}
