/*
 * Login page that builds its own view model as binding context and, when a flag image is tapped,
 * maps that image's file name to a language code passed to the view model's Traducir.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FENREVIA.OfertasApp.ViewModels;
using FENREVIA.OfertasApp.Helper;
       
namespace FENREVIA.OfertasApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and shared by the XAML bindings and the tap handler.
        /// </summary>
        readonly LoginViewModel _viewModel;

        public LoginPage()
        {
            InitializeComponent();
            _viewModel = new LoginViewModel();
            this.BindingContext = _viewModel;
        }

        async void OnIdiomaTapped(object sender, EventArgs args)
        {
            try
            {
                // The cast expects the tapped element to be an Image.
                Image imagen = (Image)sender;
                FileImageSource nombre = imagen.Source as FileImageSource;
                // Matching uses the exact file name, so a Source of "aleman" calls Traducir("de").
                switch (nombre.File)
                {
                    case "catala":
                        
                        await _viewModel.Traducir("ca");
                       
                        break;

                    case "espanol":
                        await _viewModel.Traducir("es");
                        break;

                    case "aleman":
                        await _viewModel.Traducir("de");
                        break;

                    case "frances":
                        await _viewModel.Traducir("fr");
                        break;

                    // Any file name not listed above falls back to English ("en").
                    default:
                        await _viewModel.Traducir("en");
                        break;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            
        }


    }
}
