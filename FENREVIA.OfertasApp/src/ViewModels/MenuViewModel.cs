/*
 * Backs the main menu. Both commands first check connectivity through ConexionAPI and push the
 * calculator or offers page onto the navigation stack only when the check succeeds. Otherwise they
 * show its message and stay on the menu. The constructor sends the user to the login page when
 * Settings says no one is logged in.
 */
using FENREVIA.OfertasApp.Helper;
using FENREVIA.OfertasApp.Recursos;
using FENREVIA.OfertasApp.Views;
using FENREVIA.OfertasAPP.Negocio.Helpers;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace FENREVIA.OfertasApp.ViewModels
{
    public class MenuViewModel: BaseViewModel
    {
        public ICommand CalculadoraCommand
        {
            get
            {
                // Built anew on every get, so each binding read yields a fresh Command.
                return new Command(async () =>
                {
                    await NavegarCalculadora();
                });
            }
        }

        public ICommand OfertasCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await NavegarOfertas();
                });
            }
        }

        public MenuViewModel()
        {
            // The push is not awaited, so construction finishes while the login page is shown.
            if (!Settings.IsLoggedIn)
            {
                App.Current.MainPage.Navigation.PushAsync(new LoginPage());
            }
        }

        /// <summary>
        /// Navigation relies on MainPage being a NavigationPage, as set after login.
        /// </summary>
        public async Task NavegarCalculadora()
        {
            ConexionAPI apiAuxiliar = new ConexionAPI();
            Response connection = await apiAuxiliar.CheckConnection();

            if (!connection.IsSuccess)
            {
                await App.Current.MainPage.DisplayAlert(Textos.Error, connection.Message, Textos.Aceptar);
                return;
            }

            // Reached only after a successful connection check, so an offline device never opens
            // the page.
            await App.Current.MainPage.Navigation.PushAsync(new CalculadoraPage());
        }

        public async Task NavegarOfertas()
        {
            ConexionAPI apiAuxiliar = new ConexionAPI();
            Response connection = await apiAuxiliar.CheckConnection();

            if (!connection.IsSuccess)
            {
                await App.Current.MainPage.DisplayAlert(Textos.Error, connection.Message, Textos.Aceptar);
                return;
            }

            await App.Current.MainPage.Navigation.PushAsync(new OfertasPage());
        }
    }
}
