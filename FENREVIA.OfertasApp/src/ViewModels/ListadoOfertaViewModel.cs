/*
 * Backs the offer list screen. ObtenerLineas checks connectivity, fetches the lines of the chosen
 * offer while the loading dialog is shown and the form is disabled, and opens the lines page with
 * the offer id and those lines. Errors and a missing result are reported through alerts.
 */
using Acr.UserDialogs;
using FENREVIA.OfertasApp.Helper;
using FENREVIA.OfertasApp.Views;
using FENREVIA.OfertasAPP.Negocio.API;
using FENREVIA.OfertasAPP.Negocio.Helpers;
using FENREVIA.OfertasAPP.Negocio.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FENREVIA.OfertasApp.ViewModels
{
    public class ListadoOfertaViewModel : BaseViewModel
    {
        private List<Oferta> listaOfertas;

        private bool isRunning;
        private bool isEnabled;

        public List<Oferta> ListaOfertas
        {
            get { return listaOfertas; }
            set { SetValue(ref listaOfertas, value); }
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

        /// <summary>
        /// Pushes the login page, unawaited, when no session is stored, then leaves the screen
        /// enabled and idle.
        /// </summary>
        public ListadoOfertaViewModel()
        {
            if (!Settings.IsLoggedIn)
            {
                Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
            }
            IsRunning = false;
            IsEnabled = true;
        }

        public async Task ObtenerLineas(int idOferta)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)Application.Current.Properties["currentLanguage"];
            try
            {
                ConexionAPI apiAuxiliar = new ConexionAPI();
                Response connection = await apiAuxiliar.CheckConnection();
                // Returns before the busy state is set, so a failed connectivity check leaves the
                // form untouched.
                if (!connection.IsSuccess)
                {
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Error, connection.Message, Recursos.Textos.Aceptar);
                    return;
                }
                IsRunning = true;
                UserDialogs.Instance.ShowLoading(Recursos.Textos.Cargandodatos);
                IsEnabled = false;

                OfertasAPI api = new OfertasAPI();
                var lista = await api.ObtenerLineasOferta(idOferta);

                // Busy state ends before navigating, so the loading dialog is gone when the lines
                // page appears.
                IsRunning = false;
                UserDialogs.Instance.HideLoading();
                IsEnabled = true;

                // Only null counts as no result and shows NoRegistros; an empty list still opens
                // the lines page.
                if (lista != null)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new LineasPage(idOferta, lista));
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Ofertas, Recursos.Textos.NoRegistros, Recursos.Textos.Aceptar);
                }
            }
            catch (Exception ex)
            {
                // Restores the form, then reports the exception message, whether it came from the
                // API call or from navigation.
                IsRunning = false;
                IsEnabled = true;
                UserDialogs.Instance.HideLoading();
                await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Error, ex.Message, Recursos.Textos.Aceptar);
            }
        }
    }
}
