/*
 * Backs the price list page. Precio holds pairs of a short key and a decimal value. CargarPrecios,
 * started from the constructor, checks connectivity and then copies the current contents of Precio
 * into the observable ListaPrecio that the view binds to. With no connection it shows the message
 * and pops the page.
 */
using FENREVIA.OfertasApp.Helper;
using FENREVIA.OfertasApp.Recursos;
using FENREVIA.OfertasApp.Views;
using FENREVIA.OfertasAPP.Negocio.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;

namespace FENREVIA.OfertasApp.ViewModels
{
    public class PreciosViewModel: BaseViewModel
    {
        /// <summary>
        /// Setting Precio notifies the view but does not refresh ListaPrecio; only CargarPrecios
        /// copies it across.
        /// </summary>
        private List<KeyValuePair<short, decimal>> precio;
        private ObservableCollection<KeyValuePair<short, decimal>> listaPrecio;
        private string titulo;

        public List<KeyValuePair<short, decimal>> Precio
        {
            set { SetValue(ref precio, value); }
            get { return precio; }
        }

        public string Titulo
        {
            set { SetValue(ref titulo, value); }
            get { return titulo; }
        }

        public ObservableCollection<KeyValuePair<short, decimal>> ListaPrecio
        {
            get
            {
                return listaPrecio;
            }
            set
            {
                SetValue(ref listaPrecio, value);
            }
        }

        public object APIAuxiliar { get; }

        public PreciosViewModel()
        {
            // The login push is not awaited, so loading continues afterwards.
            if (!Settings.IsLoggedIn)
            {
                App.Current.MainPage.Navigation.PushAsync(new LoginPage());
            }

            CargarPrecios();
        }

        /// <summary>
        /// Runs without being awaited; exceptions, including one from the copy, are caught and
        /// shown as an alert.
        /// </summary>
        public async void CargarPrecios()
        {

            Thread.CurrentThread.CurrentUICulture = (CultureInfo)App.Current.Properties["currentLanguage"];

            try
            {
                ConexionAPI api = new ConexionAPI();
                Response connection = await api.CheckConnection();

                if (!connection.IsSuccess)
                {
                    await App.Current.MainPage.DisplayAlert(Textos.Error, connection.Message, Textos.Aceptar);
                    // Leaves the page after the alert, so an offline user returns to the previous
                    // screen.
                    await App.Current.MainPage.Navigation.PopAsync();
                    return;
                }

                // Copies the pairs into a new collection, so later changes to the Precio list do
                // not appear in the view.
                ListaPrecio = new ObservableCollection<KeyValuePair<short, decimal>>(precio);
            }
            catch (Exception ex)
            {
                await App.Current.MainPage.DisplayAlert(Textos.Error, ex.Message, Textos.Aceptar);
            }
        }

    }
}
