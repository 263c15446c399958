/*
 * Drives the price calculator screen. On construction it loads the businesses, polymers,
 * currencies and article codes from the remote APIs into bindable collections. The calculate
 * command checks connectivity, validates the user's entries and selections, sends them as one set
 * of calculation parameters and opens the price page with the result. IsRunning and IsEnabled
 * track each request together with the loading dialog, and each early return and error handler
 * resets them. The applications list is loaded separately, per business id, through
 * CargarAplicaciones rather than in the initial load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using FENREVIA.OfertasApp.Helper;
using FENREVIA.OfertasApp.Views;
using FENREVIA.OfertasAPP.Negocio.Helpers;
using FENREVIA.OfertasAPP.Negocio.Model;
using FENREVIA.OfertasAPP.Negocio.API;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace FENREVIA.OfertasApp.ViewModels
{
    public class CalculadoraViewModel : BaseViewModel
    {
        private string articulo;
        private decimal coste;

        private ObservableCollection<Negocio> listaNegocios;
        private ObservableCollection<Polimero> listaPolimeros;
        private ObservableCollection<Aplicacion> listaAplicaciones;
        private ObservableCollection<Moneda> listaDivisas;

        private Negocio selectedNegocio;
        private Polimero selectedPolimero;
        private Aplicacion selectedAplicacion;
        private Moneda selectedDivisa;

        /// <summary>
        /// Unlike the other lists, this one starts as an empty collection, so a binding has a
        /// non-null source before CargarArticulos replaces it.
        /// </summary>
        ObservableCollection<string> listaArticulos = new ObservableCollection<string>();

        private bool isRunning;
        private bool isEnabled;

        public string Articulo
        {
            get { return articulo; }
            set { SetValue(ref articulo, value); }
        }

        public decimal Coste
        {
            get { return coste; }
            set { SetValue(ref coste, value); }
        }

        public ObservableCollection<Negocio> ListaNegocios
        {
            get { return listaNegocios; }
            set { SetValue(ref listaNegocios, value); }
        }

        public Negocio SelectedNegocio
        {
            get { return selectedNegocio; }
            set { SetValue(ref selectedNegocio, value); }
        }

        public ObservableCollection<Polimero> ListaPolimeros
        {
            get { return listaPolimeros; }
            set { SetValue(ref listaPolimeros, value); }
        }

        public Polimero SelectedPolimero
        {
            get { return selectedPolimero; }
            set { SetValue(ref selectedPolimero, value); }
        }

        public ObservableCollection<Aplicacion> ListaAplicaciones
        {
            get { return listaAplicaciones; }
            set { SetValue(ref listaAplicaciones, value); }
        }

        public Aplicacion SelectedAplicacion
        {
            get { return selectedAplicacion; }
            set { SetValue(ref selectedAplicacion, value); }
        }

        public ObservableCollection<Moneda> ListaDivisas
        {
            get { return listaDivisas; }
            set { SetValue(ref listaDivisas, value); }
        }

        public Moneda SelectedDivisa
        {
            get { return selectedDivisa; }
            set { SetValue(ref selectedDivisa, value); }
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

        public ObservableCollection<string> ListaArticulos
        {
            get { return listaArticulos; }
            set { SetValue(ref listaArticulos, value); }
        }

        /// <summary>
        /// Each read of the property builds a new Command wrapping Calcular.
        /// </summary>
        public ICommand CalcularCommand => new Command(async () => { await Calcular(); });


        /// <summary>
        /// When no session is stored, the login page is pushed without awaiting it, and the data
        /// load still starts; CargarDatos is async void, so the constructor returns before any list
        /// is filled.
        /// </summary>
        public CalculadoraViewModel()
        {
            if (!Settings.IsLoggedIn)
            {
                Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
            }
            CargarDatos();
        }

        private async Task Calcular()
        {
            // Applies the language stored under currentLanguage to this thread so Recursos.Textos
            // returns messages in that language; this runs outside the try, so a missing or
            // non-culture entry is not caught here.
            System.Threading.Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)Application.Current.Properties["currentLanguage"];
            try
            {
                IsRunning = true;
                UserDialogs.Instance.ShowLoading(Recursos.Textos.Calculando);
                ConexionAPI apiAuxiliar = new ConexionAPI();
                // Connectivity is checked before any validation, so an offline device reports the
                // connection message even if the form is incomplete.
                Response connection = await apiAuxiliar.CheckConnection();
                if (!connection.IsSuccess)
                {
                    IsRunning = false;
                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Error, connection.Message, Recursos.Textos.Aceptar);
                    return;
                }
                // Rejects only when both are missing: an empty article with Coste 12.5 passes, and
                // so does an article code with Coste 0.
                if (string.IsNullOrEmpty(Articulo) && Coste == 0)
                {
                    IsRunning = false;
                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Ofertas, Recursos.Textos.ErrorArticuloCoste, Recursos.Textos.Aceptar);
                    return;
                }
                // An id of 0 counts the same as no selection, as in the polymer and application
                // checks below.
                if (SelectedNegocio == null || SelectedNegocio.IdNegocio == 0)
                {
                    IsRunning = false;
                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Ofertas, Recursos.Textos.ErrorSeleccionNegocio, Recursos.Textos.Aceptar);
                    return;
                }
                if (SelectedPolimero == null || SelectedPolimero.IdPolimero == 0)
                {
                    IsRunning = false;
                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Ofertas, Recursos.Textos.ErrorSeleccionPolimero, Recursos.Textos.Aceptar);
                    return;
                }
                if (SelectedAplicacion == null || SelectedAplicacion.IdAplicacion == 0)
                {
                    IsRunning = false;
                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Ofertas, Recursos.Textos.ErrorSeleccionAplicacion, Recursos.Textos.Aceptar);
                    return;
                }
                // The currency is checked by its code string rather than by an id.
                if (SelectedDivisa == null || string.IsNullOrEmpty(SelectedDivisa.Divisa))
                {
                    IsRunning = false;
                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Ofertas, Recursos.Textos.ErrorSeleccionDivisa, Recursos.Textos.Aceptar);
                    return;
                }
                //Preparar parámetros de cálculo y calcular precio
                ParametrosCalculoPrecio parametro = new ParametrosCalculoPrecio()
                {
                    IdArticulo = Articulo,
                    Coste = Coste,
                    IdAplicacion = SelectedAplicacion.IdAplicacion,
                    IdPolimero = SelectedPolimero.IdPolimero,
                    IdNegocio = SelectedNegocio.IdNegocio,
                    Moneda = selectedDivisa.Divisa,
                    MonedaValorCambio = SelectedDivisa.ValorCambio.Value
                };
                // The parameters above read ValorCambio with .Value, so a currency with a null
                // ValorCambio throws InvalidOperationException and ends in the catch below with
                // the generic calculation error.
                CalculadoraAPI api = new CalculadoraAPI();
                List<KeyValuePair<short, decimal>> precio = await api.ObtenerPrecio(parametro);
                // The result pairs a short key with a decimal price. A null or empty list is
                // reported with the NoExisteArticulo message; otherwise the list and the article
                // code go to the price page.
                if (precio == null || precio.Count == 0)
                {
                    await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Ofertas, Recursos.Textos.NoExisteArticulo, Recursos.Textos.Aceptar);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new PreciosPage(precio, Articulo));
                }
                // Reached after both branches, so the spinner stays up until the alert is
                // dismissed or the page push completes.
                IsRunning = false;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                // Any exception, from the API calls or from navigation, is reported with one
                // generic message, and the exception text is not shown.
                IsRunning = false;
                UserDialogs.Instance.HideLoading();
                await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Ofertas, Recursos.Textos.ErrorCalculandoPrecio, Recursos.Textos.Aceptar);
            }
        }


        /// <summary>
        /// Loads the lookup lists one after another while the form is disabled. Each await runs in
        /// order, so a failure in one stops the later loads and leaves their collections as they
        /// were. The exception message is shown before the form is re-enabled.
        /// </summary>
        public async void CargarDatos()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = (System.Globalization.CultureInfo)Application.Current.Properties["currentLanguage"];
            try
            {
                IsEnabled = false;
                IsRunning = true;
                UserDialogs.Instance.ShowLoading(Recursos.Textos.Cargandodatos);

                await CargarNegocios();
                await CargarPolimeros();
                await CargarDivisas();
                await CargarArticulos();

                IsEnabled = true;
                IsRunning = false;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert(Recursos.Textos.Error, ex.Message, Recursos.Textos.Aceptar);
                IsEnabled = true;
                IsRunning = false;
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Each loader creates its own API client and replaces the whole collection, raising one
        /// PropertyChanged instead of per-item notifications. A null list from the API makes the
        /// ObservableCollection constructor throw, and CargarDatos catches that.
        /// </summary>
        private async Task CargarNegocios()
        {
            CalculadoraAPI api = new CalculadoraAPI();
            List<Negocio> lista = await api.ObtenerNegocios();
            ListaNegocios = new ObservableCollection<Negocio>(lista);
        }

        private async Task CargarPolimeros()
        {
            CalculadoraAPI api = new CalculadoraAPI();
            List<Polimero> lista = await api.ObtenerPolimeros();
            ListaPolimeros = new ObservableCollection<Polimero>(lista);
        }

        /// <summary>
        /// Public and not part of CargarDatos: given a business id, it replaces ListaAplicaciones
        /// with that business's applications, and it has no catch of its own, so its errors go to
        /// the caller.
        /// </summary>
        public async Task CargarAplicaciones(short idNegocio)
        {
            CalculadoraAPI api = new CalculadoraAPI();
            List<Aplicacion> lista = await api.ObtenerAplicaciones(idNegocio);
            ListaAplicaciones = new ObservableCollection<Aplicacion>(lista);
        }

        private async Task CargarDivisas()
        {
            CalculadoraAPI api = new CalculadoraAPI();
            List<Moneda> lista = await api.ObtenerDivisas();
            ListaDivisas = new ObservableCollection<Moneda>(lista);
        }

        private async Task CargarArticulos()
        {
            MaestrosAPI api = new MaestrosAPI();
            List<string> lista = await api.ObtenerArticulos();
            ListaArticulos = new ObservableCollection<string>(lista);
        }
    }
}
