/*
 * Builds the offers page from its compiled XAML and makes a new OfertasViewModel its binding
 * context, so the page's bindings resolve against it.
 */
using FENREVIA.OfertasApp.Helper;
using FENREVIA.OfertasApp.ViewModels;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace FENREVIA.OfertasApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfertasPage : ContentPage
    {
        private readonly OfertasViewModel _viewModel;
        public OfertasPage()
        {
            InitializeComponent();
            _viewModel = new OfertasViewModel();
            // Set after InitializeComponent, so the XAML controls already exist and inherit this
            // context.
            BindingContext = _viewModel;
        }
    }
}
