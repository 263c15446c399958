using FENREVIA.OfertasApp.Helper;
using FENREVIA.OfertasApp.Views;
using FENREVIA.OfertasAPP.Negocio.Helpers;
using Xamarin.Forms;

namespace FENREVIA.OfertasApp
{
    /// <summary>
    /// The app: the login page while nobody is logged in, else the menu inside a NavigationPage (as
    /// after a login), since every later page is pushed on MainPage.Navigation.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            DependencyService.Register<ILocalize, Localize>();
            MainPage = Settings.IsLoggedIn ? new NavigationPage(new MenuPage()) : new LoginPage();
        }
    }
}
