/*
 * Backs the offers search page. The constructor starts loading the client and article lists, with
 * the inputs disabled until both arrive. Buscar checks connectivity, requires a client or an
 * article, and sends both as a ParametrosOferta to OfertasAPI. It opens ListadoOfertaPage with the
 * results, or reports that none were found. IsRunning and the loading dialog are shown and cleared
 * together on every path that showed them.
 */
using Acr.UserDialogs;
using FENREVIA.Ofertas.Services.Models;
using FENREVIA.OfertasApp.Helper;
using FENREVIA.OfertasApp.Recursos;
using FENREVIA.OfertasApp.Views;
using FENREVIA.OfertasAPP.Negocio.API;
using FENREVIA.OfertasAPP.Negocio.Helpers;
using FENREVIA.OfertasAPP.Negocio.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace FENREVIA.OfertasApp.ViewModels
{
    public class OfertasViewModel: BaseViewModel
    {
        private string cliente;
        private string articulo;
        private bool isRunning;
        private bool isEnabled;

        /// <summary>
        /// Start as empty collections, so bindings see a list before loading finishes.
        /// </summary>
        private ObservableCollection<string> listaArticulos = new ObservableCollection<string>();
        private ObservableCollection<string> listaClientes = new ObservableCollection<string>();

        public string Cliente
        {
            set { SetValue(ref cliente, value); }
            get { return cliente; }
        }

        public string Articulo
        {
            set { SetValue(ref articulo, value); }
            get { return articulo; }
        }

        public bool IsRunning
        {
            set { SetValue(ref isRunning, value); }
            get { return isRunning; }
        }

        public bool IsEnabled
        {
            set { SetValue(ref isEnabled, value); }
            get { return isEnabled; }
        }

        public ObservableCollection<string> ListaArticulos
        {
            get
            {
                return listaArticulos;
            }
            set
            {
                SetValue(ref listaArticulos, value);
            }
        }

        public ObservableCollection<string> ListaClientes
        {
            get
            {
                return listaClientes;
            }
            set
            {
                SetValue(ref listaClientes, value);
            }
        }

        public ICommand BuscarCommand
        {
            get
            {
                return new Command(async () => {
                    await Buscar();
                });
            }
        }

        public OfertasViewModel()
        {
            // The login push is not awaited, so loading still starts even when no one is logged
            // in.
            if (!Settings.IsLoggedIn)
            {
                App.Current.MainPage.Navigation.PushAsync(new LoginPage());                
            }

            CargarDatos();
        }

        private async Task Buscar()
        {

            // The cast runs outside the try and relies on "currentLanguage" having already been
            // set.
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)App.Current.Properties["currentLanguage"];

            try
            {

                ConexionAPI apiAuxiliar = new ConexionAPI();
                Response connection = await apiAuxiliar.CheckConnection();

                if (!connection.IsSuccess)
                {
                    await App.Current.MainPage.DisplayAlert(Textos.Error, connection.Message, Textos.Aceptar);
                    return;
                }

                // Either field alone is enough; only when both are null or empty does the search
                // stop.
                if (String.IsNullOrEmpty(Cliente) && String.IsNullOrEmpty(Articulo))
                {
                    await App.Current.MainPage.DisplayAlert(Textos.Error, Textos.ErrorClienteArticulo, Textos.Aceptar);
                    return;
                }

                // The loading dialog appears only after validation, so the earlier returns have
                // nothing to hide.
                IsRunning = true;
                UserDialogs.Instance.ShowLoading(Textos.Buscando);

                ParametrosOferta parametro = new ParametrosOferta();
                // Null fields are sent as empty strings, e.g. Cliente "C1" with no article gives
                // Cliente "C1" and Articulo "".
                parametro.Cliente = Cliente != null ? this.Cliente : string.Empty;
                parametro.Articulo = Articulo != null ? this.Articulo : string.Empty;

                OfertasAPI api = new OfertasAPI();
                List<Oferta> lista = await api.ObtenerOfertas(parametro);

                IsRunning = false;
                UserDialogs.Instance.HideLoading();

                // A null list and an empty list both show the no-records message instead of an
                // empty listing.
                if (lista == null || lista.Count == 0)
                {
                    await App.Current.MainPage.DisplayAlert(Textos.Ofertas, Textos.NoRegistros, Textos.Aceptar);
                    return;
                }

                await App.Current.MainPage.Navigation.PushAsync(new ListadoOfertaPage(lista));

            }
            catch (Exception ex)
            {
                IsRunning = false;
                UserDialogs.Instance.HideLoading();

                await App.Current.MainPage.DisplayAlert(Textos.Error, ex.Message, Textos.Aceptar);
            }
        }

        /// <summary>
        /// Started from the constructor without being awaited. Its exceptions are caught here and
        /// shown as an alert, and the inputs are re-enabled either way.
        /// </summary>
        public async void CargarDatos()
        {

            Thread.CurrentThread.CurrentUICulture = (CultureInfo)App.Current.Properties["currentLanguage"];

            try
            {
                IsEnabled = false;                
                IsRunning = true;
                UserDialogs.Instance.ShowLoading(Textos.Cargandodatos);

                // Clients load before articles, so a failure while loading clients skips the
                // articles and leaves ListaArticulos as it was.
                await CargarClientes();
                await CargarArticulos();

                IsEnabled = true;
                IsRunning = false;
                UserDialogs.Instance.HideLoading();

            }
            catch (Exception ex)
            {
                IsEnabled = true;
                IsRunning = false;
                UserDialogs.Instance.HideLoading();

                await App.Current.MainPage.DisplayAlert(Textos.Error, ex.Message, Textos.Aceptar);
            }
        }

        private async Task CargarClientes()
        {
            MaestrosAPI api = new MaestrosAPI();
            List<string> lista = await api.ObtenerClientes();
            // The whole collection is replaced through the setter so the binding is notified. A
            // null list makes the ObservableCollection constructor throw, which lands in
            // CargarDatos' catch.
            ListaClientes = new ObservableCollection<string>(lista);
        }

        private async Task CargarArticulos()
        {         
            MaestrosAPI api = new MaestrosAPI();
            List<string> lista = await api.ObtenerArticulos();
            ListaArticulos = new ObservableCollection<string>(lista);
        }
    }
}
