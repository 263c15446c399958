/*
 * Drives the login page. The constructor pre-fills the credentials when "remember me" was saved.
 * LoginCommand runs Login, which checks connectivity, validates the fields, asks UsuarioAPI for
 * the user and, on success, stores the session in Settings and swaps the main page for the menu.
 * Every exit path resets IsRunning and hides the loading dialog that was shown at the start.
 * Traducir changes the stored culture and rebuilds the page so its texts are looked up again.
 */
using Acr.UserDialogs;
using FENREVIA.OfertasApp.Helper;
using FENREVIA.OfertasApp.Recursos;
using FENREVIA.OfertasApp.Views;
using FENREVIA.OfertasAPP.Negocio.API;
using FENREVIA.OfertasAPP.Negocio.Helpers;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace FENREVIA.OfertasApp.ViewModels
{
    public class LoginViewModel: BaseViewModel
    {
        private string usuario;
        private string password;
        private bool isRunning;

        public string Usuario
        {
            set { SetValue(ref usuario, value); }
            get { return this.usuario; }
        }

        public string Password
        {
            set { SetValue(ref this.password, value); }
            get { return this.password; }
        }

        public bool IsRunning
        {
            set { SetValue(ref isRunning, value); }
            get { return this.isRunning; }
        }

        /// <summary>
        /// Plain auto-property with no change notification, read only at construction and at login.
        /// </summary>
        public bool IsRemembered { get; set; }

        public ICommand LoginCommand
        {
            get
            {
                // A new Command is built on every get, each one running Login.
                return new Command(async () =>
                {
                    await Login();
                });
            }
        }

        public LoginViewModel()
        {
            IsRemembered = Settings.IsRemember;
            IsRunning = false;

            // Refills the fields only when the last successful login asked to be remembered;
            // Settings holds empty strings otherwise.
            if (IsRemembered)
            {
                Usuario = Settings.LastUser;
                Password = Settings.LastPassword;
            }
        }

        private async Task Login()
        {

            // Sets the UI culture before any Textos message is read. The cast sits outside the
            // try, so it relies on "currentLanguage" having been set already, as
            // TranslateExtension does when the page is built.
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)App.Current.Properties["currentLanguage"];

            try
            {
                IsRunning = true;
                UserDialogs.Instance.ShowLoading(Textos.Validando);

                ConexionAPI apiAuxiliar = new ConexionAPI();
                Response connection = await apiAuxiliar.CheckConnection();

                if (!connection.IsSuccess)
                {
                    IsRunning = false;
                    UserDialogs.Instance.HideLoading();

                    await App.Current.MainPage.DisplayAlert(Textos.Error, connection.Message, Textos.Aceptar);
                    return;
                }

                // The fields are validated after the connection check, so an offline device
                // reports connectivity first even when the fields are empty.
                if (string.IsNullOrEmpty(Usuario))
                {
                    IsRunning = false;
                    UserDialogs.Instance.HideLoading();

                    await App.Current.MainPage.DisplayAlert(Textos.Error, Textos.ErrorUsuarioVacio, Textos.Aceptar);
                    return;
                }

                if (string.IsNullOrEmpty(Password))
                {
                    IsRunning = false;
                    UserDialogs.Instance.HideLoading();

                    await App.Current.MainPage.DisplayAlert(Textos.Error, Textos.ErrorPasswordVacio, Textos.Aceptar);
                    return;
                }                

                UsuarioAPI usuarioApi = new UsuarioAPI();
                // A null user is treated as rejected credentials.
                var usuario = await usuarioApi.ObtenerUsuario(Usuario, Password);

                if (usuario == null)
                {
                    IsRunning = false;
                    UserDialogs.Instance.HideLoading();

                    await App.Current.MainPage.DisplayAlert(Textos.Error, Textos.UsuarioIncorrecto, Textos.Aceptar);
                    return;
                }

                IsRunning = false;
                UserDialogs.Instance.HideLoading();

                // Session state is stored before navigation so that the menu's constructor finds
                // IsLoggedIn true and does not push the login page.
                Settings.IsLoggedIn = true;
                Settings.GeneralSettings = usuario;                
                Settings.IsRemember = IsRemembered;

                // Saving credentials follows the checkbox each time, so unchecking it wipes the
                // values kept from an earlier login.
                if (IsRemembered)
                {
                    Settings.LastUser = Usuario;
                    Settings.LastPassword = Password;
                }
                else
                {
                    Settings.LastUser = string.Empty;
                    Settings.LastPassword = string.Empty;
                }

                // Wrapping the menu in a NavigationPage lets MenuViewModel push its pages onto
                // MainPage.Navigation.
                App.Current.MainPage = new NavigationPage(new MenuPage());

                Usuario = string.Empty;
                Password = string.Empty;

            }
            catch (Exception ex)
            {
                IsRunning = false;
                UserDialogs.Instance.HideLoading();

                await App.Current.MainPage.DisplayAlert(Textos.Error, ex.Message, Textos.Aceptar);
            }
        }

        /// <summary>
        /// An unknown culture name makes the CultureInfo constructor throw, which is caught and
        /// shown as an alert. A valid one replaces the stored culture, and the rebuilt LoginPage
        /// creates new TranslateExtension instances that read it.
        /// </summary>
        public async Task Traducir(string idioma)
        {
            try
            {
                App.Current.Properties["currentLanguage"] = new CultureInfo(idioma);
                App.Current.MainPage = new LoginPage();
            }
            catch (Exception ex)
            {
                await App.Current.MainPage.DisplayAlert(Textos.Error, ex.Message, Textos.Aceptar);
            }
        }

    }
}
