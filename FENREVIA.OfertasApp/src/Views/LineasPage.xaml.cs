/*
 * Displays an offer's lines: the constructor binds a LineasViewModel holding the offer id and line
 * list, and tapping a line passes its id and article to the view model's MostrarPrecio.
 */
using FENREVIA.OfertasApp.ViewModels;
using FENREVIA.OfertasAPP.Negocio.Model;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENREVIA.OfertasApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LineasPage : ContentPage
    {
        private readonly LineasViewModel _viewModel;

        public LineasPage(int idOferta, List<LineaOferta> lineasOferta)
        {
            InitializeComponent();
            _viewModel = new LineasViewModel { IdOferta = idOferta, ListaLineasOfertas = lineasOferta };
            BindingContext = _viewModel;
        }

        async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;

            // Taps on items that are not LineaOferta are ignored, as null taps are.
            if (e.Item is LineaOferta lineaOferta)
            {
                await _viewModel.MostrarPrecio(lineaOferta.IdLineaOferta, lineaOferta.Articulo);
            }
        }
    }
}
