/*
 * Code-behind for a calculator page: it builds its own view model, binds it as the page's data,
 * and when the business picker changes, asks the view model to load the applications for the
 * chosen business's id, showing any failure as an alert.
 */
using FENREVIA.OfertasApp.Recursos;
using FENREVIA.OfertasApp.ViewModels;
using FENREVIA.OfertasAPP.Negocio.Model;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENREVIA.OfertasApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalculadoraPage : ContentPage
    {
        private readonly CalculadoraViewModel _viewModel;

        public CalculadoraPage()
        {
            InitializeComponent();

            _viewModel = new CalculadoraViewModel();
            // The page's XAML bindings resolve against this view model instance.
            BindingContext = _viewModel;
        }

        private async void Handle_PickerNegocioSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedItem is null when the picker is cleared; there is nothing to load then.
                var negocio = (Negocio)((Picker)sender).SelectedItem;
                if (negocio == null) return;
                await this._viewModel.CargarAplicaciones(negocio.IdNegocio);
            }
            catch (Exception ex)
            {
                // The handler is async void, so errors must be caught here; nothing else observes
                // them.
                await Application.Current.MainPage.DisplayAlert(Textos.Error, ex.Message, Textos.Aceptar);
            }
        }
    }
}
