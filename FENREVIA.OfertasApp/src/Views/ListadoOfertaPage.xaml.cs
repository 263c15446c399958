/*
 * Shows a list of offers given to the constructor, wrapping them in a view model that serves as
 * binding context; tapping an offer makes the view model load its lines by offer id.
 */
using System;
using System.Collections.Generic;
using FENREVIA.OfertasApp.ViewModels;
using FENREVIA.OfertasAPP.Negocio.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENREVIA.OfertasApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListadoOfertaPage : ContentPage
    {
        private readonly ListadoOfertaViewModel _viewModel;

        public ListadoOfertaPage(List<Oferta> ofertas)
        {
            InitializeComponent();

            _viewModel = new ListadoOfertaViewModel()
            {
                ListaOfertas = ofertas
            };

            // XAML bindings resolve against this view model, so it must be set after ListaOfertas
            // is filled.
            this.BindingContext = _viewModel;
        }

        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null) return;
            
            // Taps on null or non-Oferta items are ignored.
            var oferta = e.Item as Oferta;
            if (oferta != null)
            {
                await _viewModel.ObtenerLineas(oferta.IdOferta);
            }
            
        }

    }
}
