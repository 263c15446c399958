/*
 * Backs the screen that lists the lines of one offer. MostrarPrecio fetches the stored prices of a
 * single line and opens the price page. The send command validates the entered address, then asks
 * the offers API to mail the offer with the article codes of all listed lines. Both requests check
 * connectivity first and only then show the loading dialog and disable the form, restoring both on
 * each outcome, including exceptions, which are shown by their message.
 */
using Acr.UserDialogs;
using FENREVIA.OfertasApp.Helper;
using FENREVIA.OfertasApp.Recursos;
using FENREVIA.OfertasApp.Views;
using FENREVIA.OfertasAPP.Negocio.API;
using FENREVIA.OfertasAPP.Negocio.Helpers;
using FENREVIA.OfertasAPP.Negocio.Model;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace FENREVIA.OfertasApp.ViewModels
{
    public class LineasViewModel : BaseViewModel
    {
        private int idOferta;
        /// <summary>
        /// Supplies the article codes that EnviarMail sends; a null list makes Select throw, and
        /// the send then ends in the error alert.
        /// </summary>
        private List<LineaOferta> listaLineasOfertas;
        private bool isRunning;
        private bool isEnabled;
        private string email;

        public List<LineaOferta> ListaLineasOfertas
        {
            get { return listaLineasOfertas; }
            set { SetValue(ref listaLineasOfertas, value); }
        }

        public bool IsRunning
        {
            get { return isRunning; }
            set { SetValue(ref isRunning, value); }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { SetValue(ref isEnabled, value); }
        }

        public int IdOferta
        {
            get { return idOferta; }
            set { SetValue(ref idOferta, value); }
        }

        public string Email
        {
            get { return email; }
            set { SetValue(ref email, value); }
        }

        /// <summary>
        /// Each read builds a new Command that awaits EnviarMail.
        /// </summary>
        public ICommand EnviarCommand => new Command(async () => { await EnviarMail(); });

        /// <summary>
        /// Starts enabled and idle; as on the other screens, a missing session pushes the login
        /// page without awaiting it.
        /// </summary>
        public LineasViewModel()
        {
            IsEnabled = true;
            IsRunning = false;
            if (!Settings.IsLoggedIn)
            {
                Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
            }
        }

        public async Task MostrarPrecio(int idLineaOferta, string article)
        {
            // Sets the UI culture from the stored language so the resource messages below appear
            // in that language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)Application.Current.Properties["currentLanguage"];
            try
            {
                ConexionAPI apiAuxiliar = new ConexionAPI();
                Response connection = await apiAuxiliar.CheckConnection();
                // A failed check returns before the loading dialog is shown, so nothing needs
                // resetting.
                if (!connection.IsSuccess)
                {
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Error, connection.Message, Recursos.Textos.Aceptar);
                    return;
                }
                IsRunning = true;
                UserDialogs.Instance.ShowLoading(Recursos.Textos.Cargando);
                IsEnabled = false;

                OfertasAPI api = new OfertasAPI();
                var precio = await api.ObtenerPrecio(idLineaOferta);
                // Null or empty prices for the line show ErrorIntroducirPrecios; otherwise the
                // prices and the given article code open the price page.
                if (precio == null || precio.Count == 0)
                {
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Ofertas, Recursos.Textos.ErrorIntroducirPrecios, Recursos.Textos.Aceptar);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new PreciosPage(precio, article));
                }

                // The form is re-enabled only after the alert or navigation completes.
                IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                IsRunning = false;
            }
            catch (Exception ex)
            {
                IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                IsRunning = false;
                await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Error, ex.Message, Recursos.Textos.Aceptar);
            }
        }

        public async Task EnviarMail()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)Application.Current.Properties["currentLanguage"];
            try
            {
                ConexionAPI apiAuxiliar = new ConexionAPI();
                Response connection = await apiAuxiliar.CheckConnection();
                if (!connection.IsSuccess)
                {
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Error, connection.Message, Recursos.Textos.Aceptar);
                    return;
                }
                IsRunning = true;
                UserDialogs.Instance.ShowLoading(Recursos.Textos.EnviandoMail);
                IsEnabled = false;
                // The empty check comes before ValidaEmail, which relies on it, and each failed
                // check undoes the busy state before alerting.
                if (string.IsNullOrEmpty(Email))
                {
                    IsRunning = false;
                    IsEnabled = true;
                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Error, Recursos.Textos.ErrorDireccionEmail, Recursos.Textos.Aceptar);
                    return;
                }
                if (!ValidaEmail(Email))
                {
                    IsRunning = false;
                    IsEnabled = true;
                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Error, Recursos.Textos.ErrorEmailCorrecto, Recursos.Textos.Aceptar);
                    return;
                }
                // Obtenemos el listado de artículos
                var articulos = listaLineasOfertas.Select(l => l.Articulo).ToList();
                // Sends the offer id, the article codes in list order and the address. A false
                // result from the API shows EmailNoEnviado, while an exception shows its own
                // message instead.
                OfertasAPI api = new OfertasAPI();
                bool res = await api.EnviarMail(idOferta, articulos, Email);
                // Busy state is cleared before, not after, the result alert.
                IsRunning = false;
                UserDialogs.Instance.HideLoading();
                IsEnabled = true;
                if (res)
                {
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Ofertas, Recursos.Textos.EmailEnviado, Recursos.Textos.Aceptar);
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Ofertas, Recursos.Textos.EmailNoEnviado, Recursos.Textos.Aceptar);
                }
            }
            catch (Exception ex)
            {
                IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                IsRunning = false;
                await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Error, ex.Message, Recursos.Textos.Aceptar);
            }
        }

        /// <summary>
        /// Accepts whatever the MailAddress constructor can parse; text without an at sign, such as
        /// ventas, throws FormatException and yields false. Only FormatException is caught, because
        /// its one caller has already rejected null and empty input.
        /// </summary>
        private bool ValidaEmail(string email)
        {
            try
            {
                MailAddress m = new MailAddress(email);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

    }
}
