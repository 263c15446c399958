/*
 * Builds the menu page from its compiled XAML and binds it to a MenuViewModel created for each
 * page.
 */
using FENREVIA.OfertasApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENREVIA.OfertasApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        readonly MenuViewModel _viewModel;

        public MenuPage()
        {
            InitializeComponent();

            _viewModel = new MenuViewModel();
            // XAML bindings resolve against this view model.
            BindingContext = _viewModel;
        }
    }
}
