/*
 * Covers login validation, language flags, logout and email validation, each rejected or finished
 * on the device before any call to the service. The email test pushes a LinesPage with local data
 * on the device's UI, so no offer is fetched. Settings and Application.Current.Properties are read
 * back to check what each step stored.
 */
using System.Collections.Generic;
using System.Globalization;
using FENREVIA.OfertasApp.Views;
using FENREVIA.OfertasAPP.Negocio.Model;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Xamarin.Forms;

namespace FENREVIA.OfertasApp.Tests
{
    /// <summary>The screen jobs that end before any call to the service.</summary>
    [TestClass]
    public class PantallasSinServicioTests
    {
        [TestMethod]
        public void LoginSinUsuarioSeRechaza()
        {
            using (var t = new Telefono())
            {
                // On the fresh login page the user entry is empty and shows its placeholder.
                StringAssert.Contains(t.Device.WaitFor("[4] button <Login>"), "[1] entry \"\" (Usuario)");
                t.Hacer("tap 4", "Debe introducir el usuario");
                t.Hacer("ok", "[4] button <Login>");
                t.Hacer("type 1 pepe", "entry \"pepe\"");
                t.Hacer("tap 4", "Debe introducir la contraseña");
                // A rejected login stores nothing logged-in in the settings file.
                Assert.IsFalse(t.Ajustes.Contains("isloggedid_key\tTrue"));
            }
        }

        [TestMethod]
        public void LasBanderasCambianElIdioma()
        {
            using (var t = new Telefono())
            {
                // Keys are the flag controls on the login page; values are the expected culture
                // names.
                var idiomas = new Dictionary<int, string> { { 5, "en" }, { 6, "es" }, { 7, "ca" }, { 8, "fr" }, { 9, "de" } };
                foreach (var bandera in idiomas)
                {
                    // A user is typed first so that the empty user entry after the tap proves the
                    // login page was rebuilt.
                    t.Hacer("type 1 pepe", "entry \"pepe\"");
                    string pantalla = t.Hacer("tap " + bandera.Key, "[1] entry \"\" (Usuario)");
                    StringAssert.Contains(pantalla, "Contraseña"); // no translations: the Spanish texts stand
                    // The culture is read on the device's own thread through OnDevice.
                    Assert.AreEqual(bandera.Value, t.Device.OnDevice(() => ((CultureInfo)Application.Current.Properties["currentLanguage"]).Name));
                }
            }
        }

        [TestMethod]
        public void LogOutVuelveAlLogin()
        {
            using (var t = new Telefono(conectado: true))
            {
                StringAssert.Contains(t.Device.WaitFor("<Ofertas>"), "toolbar: [1] LogOut");
                // The service address stored in settings is the UrlServicio appSetting the test
                // device was started with.
                StringAssert.Contains(t.Ajustes, "serviceBaseAddress_key\t" + Telefono.Servicio);
                t.Hacer("tap 1", "[4] button <Login>");
                // LogOut writes the logged-in key back as False rather than removing it.
                StringAssert.Contains(t.Ajustes, "isloggedid_key\tFalse");
            }
        }

        [TestMethod]
        public void EmailIncorrectoSeRechaza()
        {
            using (var t = new Telefono(conectado: true))
            {
                // Waiting for the menu ensures MainPage is the NavigationPage before a page is
                // pushed on it.
                t.Device.WaitFor("<Ofertas>");
                var lineas = new List<LineaOferta> { new LineaOferta { IdLineaOferta = 51, Articulo = "700111", Descripcion = "Film" } };
                // The lines page is built from this local list, so no offer is read from the
                // service.
                t.Device.OnDevice(() => Application.Current.MainPage.Navigation.PushAsync(new LineasPage(5, lineas)));
                t.Hacer("show", "[4] row: 700111 | Film");
                // Sending with the email entry still empty is rejected with an alert.
                t.Hacer("tap 3", "La dirección de email no es correcta");
                t.Hacer("ok", "<Enviar Email>");
                t.Hacer("type 2 no-es-un-correo", "\"no-es-un-correo\"");
                t.Hacer("tap 3", "Debe introducir un email correcto");
            }
        }
    }
}
