/*
 * Drives the app through a Telefono console device against the live service, using DatosServicio's
 * user and the T09 test data. Each test types, taps and picks by control number and waits for a
 * text on the redrawn screen. Success depends on the service's answers: login, calculated prices,
 * offers and their lines, and mail sending. Each Telefono gets its own temporary settings folder,
 * deleted on Dispose.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.OfertasApp.Tests
{
    /// <summary>The screen jobs that call the service (the host .ci/run starts), on DatosServicio's data.</summary>
    [TestClass]
    public class PantallasConServicioTests
    {
        [TestMethod]
        public void LoginContraElServicio()
        {
            // The user is prepared before the app starts, so the login below can succeed with
            // DatosServicio.Usuario and Password.
            DatosServicio.PrepararUsuario();
            // No saved login is written, so the app opens on the login page.
            using (var t = new Telefono())
            {
                t.Hacer("type 1 " + DatosServicio.Usuario, "entry \"prueba009\"");
                // The password entry is drawn masked, one '*' per character of "otra".
                t.Hacer("type 2 otra", "entry \"****\"");
                // Control 4 is the Login button; the wrong password gives an alert rather than the
                // menu.
                t.Hacer("tap 4", "Usuario o contraseña incorrectos");
                // "ok" closes the alert; remember-me (switch 3) is still off after a failed login.
                StringAssert.Contains(t.Hacer("ok", "[4] button <Login>"), "[3] switch [off]");
                t.Hacer("type 2 " + DatosServicio.Password, "entry \"*********\"");
                t.Hacer("toggle 3", "[3] switch [on]");
                // A successful login leaves the menu, whose button 3 is Ofertas.
                t.Hacer("tap 4", "[3] button <Ofertas>");
                // The login is persisted in the device's settings file as a tab-separated key and
                // value.
                StringAssert.Contains(t.Ajustes, "isloggedid_key\tTrue");
                // Remember me: after logging out the login page comes back filled in.
                StringAssert.Contains(t.Hacer("tap 1", "[1] entry \"prueba009\""), "[3] switch [on]");
            }
        }

        [TestMethod]
        public void CalculadoraPorArticuloYPorCoste()
        {
            // With a saved login the app opens directly on the menu.
            using (var t = new Telefono(conectado: true))
            {
                t.Hacer("tap 2", "== Calculadora ==");
                // The applications follow the business.
                t.Elegir(4, "T09 Fibras");
                // Elegir returns the whole screen, so this checks that the applications list
                // (picker 6) for Fibras has no Tubo item.
                Assert.IsFalse(t.Elegir(6, "T09 Hilo").Contains("T09 Tubo"));
                t.Elegir(4, "T09 Plásticos");
                Assert.IsFalse(t.Elegir(6, "T09 Tubo").Contains("T09 Hilo"));
                t.Elegir(5, "T09 PE");
                t.Elegir(7, "T09");
                // A partial code lists suggestions as numbered items; the wait is for the 9T09A1
                // suggestion.
                t.Hacer("type 2 9T09A", ") 9T09A1");
                t.Hacer("type 2 9T09A1", "autocomplete \"9T09A1\"");
                // Article 9T09A1 costs 3.15: recommended 3.15 + 1, at 2 to the currency.
                var precios = t.Hacer("tap 8", "row: 20000  8.30");
                StringAssert.StartsWith(precios, "== 9T09A1 ==");
                // The 25 row has the same price as the 20000 row, so for this article the price
                // does not change with quantity.
                StringAssert.Contains(precios, "row: 25  8.30");
                t.Hacer("back", "== Calculadora ==");
                // "type 2" with no text clears the article, so the next calculation goes by cost.
                t.Hacer("type 2", "autocomplete \"\"");
                t.Hacer("type 3 2", "[3] entry \"2\"");
                // With no article the page gets no article title, and a cost of 2 in entry 3
                // follows the same rule: (2 + 1) × 2 = 6.00.
                StringAssert.StartsWith(t.Hacer("tap 8", "row: 25  6.00"), "== (PreciosPage) ==");
            }
        }

        /// <summary>From the menu: the offers search for client and article, then the list of offers.</summary>
        private static void Buscar(Telefono t, string cliente, string articulo, string esperado)
        {
            // An empty client or article types nothing and waits for an empty autocomplete,
            // leaving that filter out of the search.
            t.Hacer("type 2 " + cliente, "autocomplete \"" + cliente + "\"");
            t.Hacer("type 3 " + articulo, "autocomplete \"" + articulo + "\"");
            t.Hacer("tap 4", esperado);
        }

        [TestMethod]
        public void OfertasHastaLosPreciosDeUnaLinea()
        {
            using (var t = new Telefono(conectado: true))
            {
                // Menu button 3 opens the offers search, whose button 4 is Buscar.
                t.Hacer("tap 3", "[4] button <Buscar>");
                // The search finds no offers for this client and article pair, so an alert shows
                // and the search page stays.
                Buscar(t, "T09C1", "700111", "No existen ofertas para los datos seleccionados");
                t.Hacer("ok", "[4] button <Buscar>");
                // Searching by article alone finds an offer whose row lists both of its articles.
                Buscar(t, "", "9T09A2", "| 9T09A1, 9T09A2");
                t.Hacer("back", "[4] button <Buscar>");
                Buscar(t, "T09C1", "9T09A1", "row: Cliente T09 |");
                t.Hacer("back", "[4] button <Buscar>");
                Buscar(t, "T09C1", "", "row: Cliente T09 |");
                t.Tocar("row: Cliente T09", "row: 9T09A2 | Tubo T09");
                t.Tocar("row: 9T09A2", "Debe introducir precios");
                t.Hacer("ok", "row: 9T09A1 | Film T09");
                // The expected text spans two rows, so the 25 and 50 quantity rows must be
                // adjacent.
                StringAssert.StartsWith(t.Tocar("row: 9T09A1", "row: 25  7.50\n[3] row: 50  7.25"), "== 9T09A1 ==");
            }
        }

        [TestMethod]
        public void EmailDeUnaOfertaSeEnvia()
        {
            using (var t = new Telefono(conectado: true))
            {
                t.Hacer("tap 3", "[4] button <Buscar>");
                Buscar(t, "T09C1", "", "row: Cliente T09 |");
                t.Tocar("row: Cliente T09", "row: 9T09A1 | Film T09");
                t.Hacer("type 2 ventas@example.com", "entry \"ventas@example.com\"");
                // Button 3 on the lines page sends the offer by mail to the typed address through
                // the service.
                t.Hacer("tap 3", "El Email se ha enviado correctamente");
            }
        }
    }
}
