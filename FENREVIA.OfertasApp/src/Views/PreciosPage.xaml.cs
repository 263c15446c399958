/*
 * Shows a price list and title by wrapping them in a PreciosViewModel that the XAML bindings read,
 * set up once in the constructor.
 */
using System.Collections.Generic;
using FENREVIA.OfertasApp.Helper;
using FENREVIA.OfertasApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENREVIA.OfertasApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreciosPage : ContentPage
    {
        private readonly PreciosViewModel _viewModel;
        public PreciosPage(List<KeyValuePair<short, decimal>> precio, string title)
        {
            this.InitializeComponent();
            _viewModel = new PreciosViewModel
            {
                Precio = precio,
                Titulo = title
            };
            // Set after InitializeComponent so the elements built from XAML already exist and
            // inherit this context for their bindings.
            this.BindingContext = _viewModel;
        }
    }
}
