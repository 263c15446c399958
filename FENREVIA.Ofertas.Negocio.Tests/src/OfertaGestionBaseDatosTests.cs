/*
 * Exercises offer maintenance through OfertaAPI against the database: creating and searching
 * offers, versioning printed offers, and editing lines and tier prices. It also covers tariff
 * prices and date checks, group exclusions, currency changes and offers built from selected
 * tariffs. Every test first calls PrepararClientes, which seeds the business, representatives and
 * customers and then loads negocio, uno and dos, so it must run before any call that takes them.
 * Linea and Precios write and render tier prices as compact strings such as "25:3 50:2.9".
 * Imprimir backdates the print time, so that the next save or currency change works on a printed
 * offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.Ofertas.Negocio.API;
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Shared.Negocio.API;
using FENREVIA.Shared.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Oferta = FENREVIA.Ofertas.Negocio.Modelo.Oferta;

namespace FENREVIA.Ofertas.Negocio.Tests
{
    /// <summary>
    /// Offers kept through OfertaAPI: business 32401 'T16'; customers T16C1 and T16C2 of group T16G (T16C3
    /// of the group is withdrawn), representatives T16R1 and T16R2; articles 6T16....
    /// </summary>
    [TestClass]
    public class OfertaGestionBaseDatosTests : PruebaBaseDatos
    {
        private const short IdNegocio = 32401;
        private readonly OfertaAPI api = new OfertaAPI();
        /// <summary>
        /// These fields stay null until PrepararClientes has seeded the rows and loaded them.
        /// </summary>
        private Modelo.Negocio negocio;
        private Cliente uno, dos;

        private void PrepararClientes()
        {
            // The customers differ on purpose. T16C1 has payment and delivery terms and no
            // language. T16C2 has neither and 'EN' as its language. T16C3, with estado 95, is the
            // withdrawn member of group T16G.
            Ejecutar(@"INSERT INTO ofertas.negocio VALUES (@p0, 'T16', true);
                       INSERT INTO ofertas.representante VALUES ('T16-1', 'T16R1', 'T16 Rep uno', NULL), ('T16-2', 'T16R2', 'T16 Rep dos', NULL);
                       INSERT INTO shared.cliente (idcliente, nombre, estado, idrepresentante, idresponsable, idasistente, asistente, condicionespago, condicionesenvio, idioma, grupo)
                       VALUES ('T16C1', 'T16 Cliente uno', 0, 'T16R1', 'T16R2', 'T16A1', 'T16 Asistente uno', 'P30', 'EXW', NULL, 'T16G'),
                              ('T16C2', 'T16 Cliente dos', 0, 'T16R2', NULL, 'T16A2', 'T16 Asistente dos', NULL, NULL, 'EN', 'T16G'),
                              ('T16C3', 'T16 Cliente de baja', 95, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 'T16G');", IdNegocio);
            negocio = new NegocioAPI().ObtenerNegocio(IdNegocio);
            uno = new ClienteSharedAPI().ObtenerCliente("T16C1", false, true);
            dos = new ClienteSharedAPI().ObtenerCliente("T16C2", false, true);
        }

        /// <summary>
        /// precios must alternate a tier in kg (cast to short) and its price. For example, 25, 3m,
        /// 50, 2.9m sets 25→3 and 50→2.9. An odd count makes precios[i + 1] run past the end.
        /// Returns the id that GuardarLineaOferta gives back, which the tests use as the line id.
        /// </summary>
        private int Linea(int oferta, string articulo, params decimal[] precios)
        {
            var linea = new OfertaLinea { IdOferta = oferta, IdArticulo = articulo, Descripcion = "T16 " + articulo };
            for (var i = 0; i < precios.Length; i += 2) linea.SetPrecioKg((short)precios[i], precios[i + 1]);
            return api.GuardarLineaOferta(linea);
        }

        private static string Precios(OfertaLinea linea)
        {
            // Tiers are sorted, and each value is formatted with "0.##", so 3.00 prints as "3" and
            // 2.90 as "2.9". A line with no tier prices gives an empty string.
            return string.Join(" ", linea.OfertaLineaPrecios.OrderBy(p => p.IdEscaladoKg).Select(p => p.IdEscaladoKg + ":" + p.Valor.ToString("0.##")));
        }

        private static void Imprimir(int oferta)
        {
            // The print time is set one hour before the database's current local time, so the
            // offer reads as already printed.
            Ejecutar("UPDATE ofertas.oferta SET fechaimpresion = localtimestamp - interval '1 hour' WHERE idoferta = @p0", oferta);
        }

        [TestMethod]
        public void CrearBuscarYLeerOfertas()
        {
            PrepararClientes();
            // The fourth and fifth arguments are the group flag and the group id, which stay false
            // and null for offers to a single customer.
            var primera = api.CrearOferta(negocio, "T16 Primera", uno, false, null);
            var segunda = api.CrearOferta(negocio, "T16 Segunda", dos, false, null);
            Linea(primera.IdOferta, "6T16A1", 25, 3m);
            // A historic copy of primera, made through the base helper with primera as its origin.
            var copia = InsertarOferta("T16C1", IdNegocio, primera.IdOferta);

            var leida = api.ObtenerOferta(primera.IdOferta);
            Assert.AreEqual("T16", leida.Negocio.Descripcion);
            Assert.AreEqual("T16 Primera", leida.Descripcion);
            // A new offer defaults to 6 months of validity, version 1 and EUR. Its language is
            // "es" when the customer has none, and the customer's 'EN' comes back as "en".
            Assert.AreEqual((short)6, leida.MesesValidez);
            Assert.AreEqual((short)1, leida.NumeroVersion);
            Assert.AreEqual("EUR", leida.IdMoneda);
            Assert.AreEqual("es", leida.Idioma);
            Assert.AreEqual("en", api.ObtenerOferta(segunda.IdOferta).Idioma);
            // Payment terms, delivery terms and representative are taken from customer T16C1.
            Assert.AreEqual("P30|EXW|T16R1", leida.IdFormaPago + "|" + leida.IdCondicionEntrega + "|" + leida.IdRepresentante);
            Assert.IsTrue(leida.ProponerDatosOferta && !leida.EsOfertaGrupoCliente);
            Assert.IsTrue(api.SeleccionarOfertas().Any(o => o.IdOferta == segunda.IdOferta));

            // buscar searches a one-day window, now plus dias, as both start and end. It maps the
            // found ids to "1", "2" or "c" and drops any others, so offers left by other tests do
            // not change the result.
            Func<int, int, string, string, string, string, string, bool, bool, string> buscar = (neg, dias, descripcion, representante, cliente, asistente, articulo, impresas, historicas) =>
                string.Join(" ", api.SeleccionarOfertas(neg, DateTime.Now.AddDays(dias), DateTime.Now.AddDays(dias), descripcion, representante, cliente, asistente, articulo, impresas, historicas)
                   .Select(o => o.IdOferta).OrderBy(o => o).Select(o => o == primera.IdOferta ? "1" : o == segunda.IdOferta ? "2" : o == copia ? "c" : null).Where(o => o != null));
            Assert.AreEqual("1 2", buscar(IdNegocio, 0, null, null, null, null, null, false, false));
            // A business of 0 and empty strings act like no filter at all.
            Assert.AreEqual("1 2", buscar(0, 0, "", "", "", "", "", false, false));
            Assert.AreEqual("", buscar(IdNegocio + 1, 0, null, null, null, null, null, false, false));
            // A window that is only tomorrow excludes offers created today.
            Assert.AreEqual("", buscar(IdNegocio, 1, null, null, null, null, null, false, false));
            // The description filter ignores case: "PRIMERA" finds "T16 Primera".
            Assert.AreEqual("1", buscar(IdNegocio, 0, "PRIMERA", null, null, null, null, false, false));
            // T16R2 is also T16C1's responsable, yet only segunda, whose customer has T16R2 as
            // representative, matches this filter.
            Assert.AreEqual("2", buscar(IdNegocio, 0, null, "T16R2", null, null, null, false, false));
            Assert.AreEqual("1", buscar(IdNegocio, 0, null, null, "T16C1", null, null, false, false));
            Assert.AreEqual("2", buscar(IdNegocio, 0, null, null, null, "T16A2", null, false, false));
            Assert.AreEqual("1", buscar(IdNegocio, 0, null, null, null, null, "6T16A1", false, false));
            // With the historic flag on, only the copy is returned.
            Assert.AreEqual("c", buscar(IdNegocio, 0, null, null, null, null, null, false, true));
            Imprimir(segunda.IdOferta);
            // Once segunda is printed, the printed flag returns it alone, and the unprinted search
            // on the next line drops it.
            Assert.AreEqual("2", buscar(IdNegocio, 0, null, null, null, null, null, true, false));
            Assert.AreEqual("1", buscar(IdNegocio, 0, null, null, null, null, null, false, false));

            // The row joins descriptions from the business, offer and customer, the customer's
            // representative, responsable and assistant, and the line articles.
            var datos = api.SeleccionarOfertas(IdNegocio, DateTime.Today, DateTime.Today, null, null, "T16C1", null, null, false, false).Single();
            Assert.AreEqual("T16|T16 Primera|T16 Cliente uno|T16 Rep uno|T16 Rep dos|T16 Asistente uno|6T16A1",
                string.Join("|", datos.Negocio, datos.DescripcionOferta, datos.DescripcionCliente, datos.DescripcionRepresentante, datos.DescripcionResponsable, datos.DescripcionAsistente, datos.Articulos));
            // Versions of an offer include the offer itself and its copies. The order is not
            // checked here.
            CollectionAssert.AreEquivalent(new[] { primera.IdOferta, copia }, api.SeleccionarVersionesOfertas(primera.IdOferta).Select(o => o.IdOferta).ToArray());
        }

        [TestMethod]
        public void GuardarUnaOfertaImpresaCreaUnaVersion()
        {
            PrepararClientes();
            var id = api.CrearOferta(negocio, "T16", uno, false, null).IdOferta;
            var cambiada = Linea(id, "6T16A1", 25, 3m, 50, 2.9m);
            Linea(id, "6T16A2", 25, 4m);

            var oferta = api.ObtenerOferta(id);
            oferta.Observaciones = "Primera";
            // Saving an offer that has not been printed updates it in place: there is still one
            // version, and the modification user is the current Windows user.
            api.Guardar(oferta);
            Assert.AreEqual(id, api.SeleccionarVersionesOfertas(id).Single().IdOferta);
            Assert.AreEqual(Environment.UserName, api.ObtenerOferta(id).UsuarioModificacion);
            Assert.IsNotNull(api.ObtenerOferta(id).AutorModificacion);
            // With no earlier version, no line counts as changed.
            Assert.AreEqual(0, api.ObtenerLineasOfertaConCambiosRespectoVersionAnterior(id).Count);

            Imprimir(id);
            oferta = api.ObtenerOferta(id);
            oferta.Observaciones = "Segunda";
            // Saving after printing creates version 2. The original id keeps the new data and has
            // no print date. A copy whose origin is id keeps the old observations, the print date
            // and the same line prices.
            api.Guardar(oferta);

            var versiones = api.SeleccionarVersionesOfertas(id).ToList();
            // Versions are listed newest first.
            CollectionAssert.AreEqual(new short[] { 2, 1 }, versiones.Select(v => v.NumeroVersion).ToArray());
            Assert.AreEqual(id, versiones[0].IdOferta);
            Assert.IsNull(versiones[0].FechaImpresion);
            Assert.AreEqual("Segunda", versiones[0].Observaciones);
            var copia = versiones[1];
            Assert.AreEqual(id, copia.IdOfertaOrigen);
            Assert.IsNotNull(copia.FechaImpresion);
            Assert.AreEqual("Primera", copia.Observaciones);
            CollectionAssert.AreEqual(new[] { "25:3 50:2.9", "25:4" }, api.SeleccionarLineasOferta(copia.IdOferta).OrderBy(l => l.IdArticulo).Select(Precios).ToArray());
            Assert.AreEqual(2, api.SeleccionarLineasOferta(id).Count());

            // A line saved after the copy counts as changed against it.
            var linea = api.SeleccionarLineasOferta(id).Single(l => l.IdOfertaLinea == cambiada);
            linea.Descripcion = "Cambiada";
            api.GuardarLineaOferta(linea);
            CollectionAssert.AreEqual(new[] { cambiada }, api.ObtenerLineasOfertaConCambiosRespectoVersionAnterior(id));

            // Deleting the copy also removes its lines, and deleting the unknown id -1 raises no
            // error. The original offer and its edited line are left as they were.
            api.Eliminar(copia.IdOferta);
            api.Eliminar(-1);
            Assert.AreEqual(id, api.SeleccionarVersionesOfertas(id).Single().IdOferta);
            Assert.AreEqual(0, api.SeleccionarLineasOferta(copia.IdOferta).Count());
            Assert.AreEqual("Cambiada", api.ObtenerLineaOferta(cambiada).Descripcion);
        }

        [TestMethod]
        public void LineasDeUnaOferta()
        {
            PrepararClientes();
            var id = api.CrearOferta(negocio, "T16", uno, false, null).IdOferta;
            var linea = Linea(id, "6T16A1", 25, 3m, 50, 2.8m);

            api.ModificarDescripcionAdicionalLineaOferta(linea, "Color azul");
            // Tier prices are changed one at a time. Tier 100 is new at 2.5, tier 25 goes from 3
            // to 3.1, and a null price at tier 50 removes that tier, which gives "25:3.1 100:2.5".
            api.ModificarPrecioLineaOferta(linea, 100, 2.5m, 250m, 30m);
            api.ModificarPrecioLineaOferta(linea, 25, 3.1m, 310m, 31m);
            api.ModificarPrecioLineaOferta(linea, 50, null, 300m, 32m);
            // The three values read back as estimated quantity, amount and value added.
            api.ModificarCantidadEstimadaLineaOferta(linea, 1000m, 2500m, 33m);
            var leida = api.ObtenerLineaOferta(linea);
            Assert.AreEqual("25:3.1 100:2.5", Precios(leida));
            Assert.AreEqual("Color azul|1000|2500|33", string.Join("|", leida.DescripcionAdicional, leida.CantidadEstimada.Value.ToString("0"), leida.ImporteEstimado.Value.ToString("0"), leida.VAEstimado.Value.ToString("0")));
            // The creating user is the current Windows user.
            Assert.AreEqual(Environment.UserName, leida.UsuarioCreacion);

            // A tier price changed on the line as read, with its offer and business, is saved.
            leida.OfertaLineaPrecios.Single(p => p.IdEscaladoKg == 25).Valor = 3.2m;
            api.GuardarLineaOferta(leida);
            Assert.AreEqual("25:3.2 100:2.5", Precios(api.ObtenerLineaOferta(linea)));

            // A single price marks the line EsPrecioUnico. The price is then read through the
            // EscaladoPrecioUnico tier, and the estimated amount becomes 4500.
            api.ModificarPrecioUnicoLineaOferta(linea, 4.5m, 4500m, 40m);
            leida = api.ObtenerLineaOferta(linea);
            Assert.IsTrue(leida.EsPrecioUnico);
            Assert.AreEqual(4.5m, leida.PrecioKg(ListaEscaladosKg.EscaladoPrecioUnico));
            Assert.AreEqual(4500m, leida.ImporteEstimado);

            // Saving the line again replaces its tier prices.
            leida.PrecioUnico = null;
            leida.OfertaLineaPrecios = new List<OfertaLineaPrecio> { new OfertaLineaPrecio { IdOfertaLinea = linea, IdEscaladoKg = 200, Valor = 2m } };
            // Saving an existing line returns its same id. The new list replaces every earlier
            // tier, PrecioUnico becomes null again, and the extra description is kept.
            Assert.AreEqual(linea, api.GuardarLineaOferta(leida));
            leida = api.ObtenerLineaOferta(linea);
            Assert.AreEqual("200:2", Precios(leida));
            Assert.IsNull(leida.PrecioUnico);
            Assert.AreEqual("Color azul", leida.DescripcionAdicional);

            var otra = Linea(id, "6T16A2", 25, 1m);
            // Deleting the unknown line -1 raises no error. Only the other line remains.
            api.EliminarLinea(linea);
            api.EliminarLinea(-1);
            Assert.AreEqual(otra, api.SeleccionarLineasOferta(id).Single().IdOfertaLinea);
        }

        [TestMethod]
        public void PreciosDeTarifaYFechasDeVigenciaEnElErp()
        {
            PrepararClientes();
            var id = api.CrearOferta(negocio, "T16", uno, false, null).IdOferta;
            // Lines are created without prices, so any price seen comes from the tariffs.
            Linea(id, "6T16A1");
            Linea(id, "6T16A2");
            // The two numbers after the currency are day offsets from today for the tariff's start
            // and end, as the later checks against today minus 30 show. The rest are tier and
            // price pairs.
            InsertarTarifa("01", "T16C1", "6T16A1", "EUR", -60, 60, 25, 9m);
            InsertarTarifa("OF", "T16C1", "6T16A1", "EUR", -30, 30, 25, 3m, 50, 2.9m);
            InsertarTarifa("01", "T16C1", "6T16A1", "EUR", -90, -61, 25, 8m);
            InsertarTarifa("OF", "T16C1", "6T16A2", "USD", -30, 30, 25, 7m);
            InsertarTarifa("OF", "T16C2", "6T16A2", "EUR", -30, 30, 25, 6m);

            // Only the "OF" tariff of the offer's customer in EUR comes back, with 25→3 and
            // 50→2.9. The "01" tariff also valid today is absent. 6T16A2 has OF tariffs only in
            // USD for T16C1 and in EUR for T16C2, and yields nothing.
            var precios = api.ObtenerPreciosTarifaLineas(id);
            CollectionAssert.AreEqual(new[] { "6T16A1 25 3", "6T16A1 50 2.9" }, precios.Select(p => p.Articulo + " " + p.EscaladoKg + " " + p.Valor.ToString("0.##")).ToArray());

            // Dates clash with a tariff of the same customer, currency and kind starting that day.
            var inicio = DateTime.Today.AddDays(-30);
            // Starting on the day the OF tariffs start, or ending on it, gives false. One day
            // later gives true.
            Assert.IsFalse(api.ValidarFechasVigencia(inicio, inicio.AddMonths(3), "T16C1", "EUR", false));
            Assert.IsFalse(api.ValidarFechasVigencia(inicio.AddDays(-30), inicio, "T16C1", "EUR", false));
            Assert.IsTrue(api.ValidarFechasVigencia(inicio.AddDays(1), inicio.AddMonths(3), "T16C1", "EUR", false));
            // With the last argument true the OF tariffs no longer clash. An SP tariff starting
            // that day does, as the final check shows.
            Assert.IsTrue(api.ValidarFechasVigencia(inicio, inicio.AddMonths(3), "T16C1", "EUR", true));
            // T16C2 has no USD tariff, so these dates are accepted.
            Assert.IsTrue(api.ValidarFechasVigencia(inicio, inicio.AddMonths(3), "T16C2", "USD", false));
            InsertarTarifa("SP", "T16C1", "6T16A2", "EUR", -30, 30, 25, 5m);
            Assert.IsFalse(api.ValidarFechasVigencia(inicio, inicio.AddMonths(3), "T16C1", "EUR", true));
        }

        [TestMethod]
        public void OfertaDeGrupoConClientesExcluidos()
        {
            PrepararClientes();
            // A group offer takes true and the group id T16G.
            var oferta = api.CrearOferta(negocio, "T16 Grupo", uno, true, "T16G");
            Assert.IsTrue(api.ObtenerOferta(oferta.IdOferta).EsOfertaGrupoCliente);
            // Renders the group's members sorted by id, with + for included and - for excluded.
            // T16C3, which is withdrawn, is expected not to appear.
            Func<string> grupo = () => string.Join(" ", api.SeleccionarClienteGrupo(oferta.IdOferta, "T16G").OrderBy(c => c.IdCliente).Select(c => c.IdCliente + (c.EstaExcluidoOferta ? "-" : "+")));

            api.ExcluirClienteOferta(oferta.IdOferta, "T16C2");
            Assert.AreEqual("T16C1+ T16C2-", grupo());
            Assert.AreEqual("T16 Cliente dos", api.SeleccionarClienteGrupo(oferta.IdOferta, "T16G").Single(c => c.EstaExcluidoOferta).Nombre);

            api.IncluirClienteOferta(oferta.IdOferta, "T16C2");
            // Including T16C1, which was never excluded, leaves the group unchanged.
            api.IncluirClienteOferta(oferta.IdOferta, "T16C1");
            Assert.AreEqual("T16C1+ T16C2+", grupo());

            api.ExcluirClienteOferta(oferta.IdOferta, "T16C1");
            // Deleting the offer also removes its exclusion rows. count(*) returns a bigint, hence
            // 0L.
            api.Eliminar(oferta.IdOferta);
            Assert.IsNull(api.ObtenerOferta(oferta.IdOferta));
            Assert.AreEqual(0L, Ejecutar("SELECT count(*) FROM ofertas.ofertaclienteexcluido WHERE idoferta = @p0", oferta.IdOferta));
        }

        [TestMethod]
        public void CambioDeMonedaDeUnaOferta()
        {
            PrepararClientes();
            // Price type 2 must exist for the calculated price inserted below.
            Ejecutar("INSERT INTO ofertas.tipoprecio VALUES (2, 'T16') ON CONFLICT DO NOTHING");
            var id = api.CrearOferta(negocio, "T16", uno, false, null).IdOferta;
            var escalada = Linea(id, "6T16A1", 25, 10m, 50, 8m);
            var unica = Linea(id, "6T16A2");
            api.ModificarPrecioUnicoLineaOferta(unica, 5m, 500m, 20m);
            Ejecutar(@"UPDATE ofertas.ofertalinea SET costematerial = 4 WHERE idofertalinea = @p0;
                       INSERT INTO ofertas.ofertalineapreciocalculado (idofertalinea, idescaladokg, idtipoprecio, valor) VALUES (@p0, 25, 2, 3.5);", escalada);
            // Joins the tier prices, single price, estimated amount, material cost and calculated
            // price with spaces. Null values add nothing, so a line without them shows runs of
            // spaces.
            Func<int, string> linea = l =>
            {
                var leida = api.ObtenerLineaOferta(l);
                return string.Join(" ", Precios(leida), leida.PrecioUnico?.ToString("0.##"), leida.ImporteEstimado?.ToString("0.##"), leida.CosteMaterial?.ToString("0.##"),
                    leida.OfertaLineaPrecioCalculados.Select(p => p.Valor.ToString("0.##")).SingleOrDefault());
            };

            // EUR to USD at 1.2: every price, estimate and cost is scaled.
            var oferta = api.ObtenerOferta(id);
            oferta.IdMoneda = "USD";
            oferta.CambioDivisa = 1.2m;
            // The Moneda argument carries the old currency and rate, while the offer carries the
            // new ones. The factor is 1.2 / 1, so 10→12, 8→9.6, a cost of 4→4.8, a calculated
            // 3.5→4.2, a single price of 5→6 and an amount of 500→600.
            api.CambiarMonedaOferta(new Moneda { Divisa = "EUR", ValorCambio = 1m }, oferta);
            Assert.AreEqual("25:12 50:9.6   4.8 4.2", linea(escalada));
            Assert.AreEqual(" 6 600  ", linea(unica));
            Assert.AreEqual("USD", api.ObtenerOferta(id).IdMoneda);
            Assert.AreEqual(1.2m, api.ObtenerOferta(id).CambioDivisa);

            // A printed offer keeps its old prices in a new version; the rate is the new one over the old (0.9 / 1.2).
            Imprimir(id);
            oferta = api.ObtenerOferta(id);
            oferta.IdMoneda = "GBP";
            oferta.CambioDivisa = 0.9m;
            // Going from USD at 1.2 to GBP at 0.9 gives a factor of 0.75, so 12→9, 9.6→7.2,
            // 4.8→3.6 and 4.2→3.15.
            api.CambiarMonedaOferta(new Moneda { Divisa = "USD", ValorCambio = 1.2m }, oferta);
            Assert.AreEqual("25:9 50:7.2   3.6 3.15", linea(escalada));
            var versiones = api.SeleccionarVersionesOfertas(id).ToList();
            // Newest version first: the original id now holds GBP as version 2, and the copy keeps
            // USD with its prices.
            CollectionAssert.AreEqual(new[] { "GBP", "USD" }, versiones.Select(v => v.IdMoneda).ToArray());
            Assert.AreEqual((short)2, versiones[0].NumeroVersion);
            var copia = api.SeleccionarLineasOferta(versiones[1].IdOferta).Single(l => l.IdArticulo == "6T16A1");
            Assert.AreEqual("25:12 50:9.6", Precios(copia));
        }

        [TestMethod]
        public void OfertaDesdeTarifasSeleccionadas()
        {
            PrepararClientes();
            InsertarArticuloM3("6T16A1", "007", 2m, 1.5m);
            InsertarArticuloM3("6T16A2", "007", 1m, 2m);
            InsertarTarifa("01", "T16C1", "6T16A1", "EUR", -10, 10, 25, 3m, 50, 2.9m);
            InsertarTarifa("OF", "T16C1", "6T16A2", "EUR", -10, 10, 5, 4m, 25, 3.5m);
            // Tariffs of T16C1 are queried with costs shown and an empty list of allowed
            // assistants, and the resulting rows feed the offer.
            var tarifas = new TarifaAPI().ConsultarTarifas(new FiltroConsultaTarifas { Cliente = "T16C1", VerCoste = true, AsistentesPermitidas = new List<string>() });

            var oferta = api.CrearOfertaSeleccionaTarifas(tarifas, negocio);

            // The description is the customer's name followed by today's date as dd-MM-yyyy.
            // Customer, group and payment terms come from T16C1.
            Assert.AreEqual($"T16 Cliente uno {DateTime.Now:dd-MM-yyyy}", oferta.Descripcion);
            Assert.AreEqual("T16C1|T16G|P30", oferta.IdCliente + "|" + oferta.IdGrupoCliente + "|" + oferta.IdFormaPago);
            var lineas = api.SeleccionarLineasOferta(oferta.IdOferta).OrderBy(l => l.IdArticulo).ToList();
            // Each tariff becomes one line carrying that tariff's tiers and prices.
            CollectionAssert.AreEqual(new[] { "25:3 50:2.9", "5:4 25:3.5" }, lineas.Select(Precios).ToArray());
            // Only the 6T16A2 line, whose tariff starts at the 5 kg tier, is flagged as a powder
            // article.
            CollectionAssert.AreEqual(new[] { false, true }, lineas.Select(l => l.EsArticuloPulverizado).ToArray());
            CollectionAssert.AreEqual(new[] { 3.15m, 2.1m }, lineas.Select(l => l.CosteMaterial.Value).ToArray());
            Assert.IsNull(lineas[0].IdClienteFinal);

            // DataTable.Clone copies the columns but no rows, so with nothing selected no offer is
            // created and null is returned.
            Assert.IsNull(api.CrearOfertaSeleccionaTarifas(tarifas.Clone(), negocio));
            tarifas.Rows[0]["Cliente"] = "T16X";
            // A row naming an unknown customer throws ApplicationException.
            Assert.ThrowsException<ApplicationException>(() => api.CrearOfertaSeleccionaTarifas(tarifas, negocio));
        }
    }
}
