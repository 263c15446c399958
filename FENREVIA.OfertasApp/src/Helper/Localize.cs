using System.Globalization;
using System.Threading;

namespace FENREVIA.OfertasApp.Helper
{
    /// <summary>The device's language: the UI culture the app starts with, until a flag is tapped.</summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo() => CultureInfo.CurrentUICulture;

        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}
