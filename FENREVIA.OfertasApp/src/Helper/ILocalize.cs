using System.Globalization;

namespace FENREVIA.OfertasApp.Helper
{
    //INTERFAZ CREADA PARA IMPLEMENTAR LA TRADUCCION DE LOS RECURSOS
    public interface ILocalize
    {
        /// <summary>
        /// Implemented per platform. TranslateExtension resolves it through DependencyService to
        /// get the device culture.
        /// </summary>
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
