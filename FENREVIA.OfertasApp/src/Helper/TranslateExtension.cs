/*
 * XAML markup extension that looks up a resource key in the Textos resources, using the culture
 * stored in the app property "currentLanguage". Each instance fixes its culture when it is
 * constructed. Changing the property therefore only affects pages built afterwards, which is why
 * LoginViewModel.Traducir rebuilds the login page.
 */
using FENREVIA.OfertasApp.Recursos;
using System;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENREVIA.OfertasApp.Helper
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {

        const string ResourceId = "FENREVIA.OfertasApp.Recursos.Textos";
        /// <summary>
        /// Created on the first lookup and shared by every instance; the base name must match the
        /// embedded Textos resource.
        /// </summary>
        static readonly Lazy<ResourceManager> ResMgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        private readonly System.Globalization.CultureInfo ci;

        public TranslateExtension()
        {
            // The first instance seeds the property from the platform ILocalize service, and later
            // instances reuse that culture.
            if (Application.Current.Properties.ContainsKey("currentLanguage"))
            {
                ci = (System.Globalization.CultureInfo)Application.Current.Properties["currentLanguage"];
            }
            else
            {
                ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
                Application.Current.Properties["currentLanguage"] = ci;
            }
        }
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return string.Empty;
            }

            String translation = ResMgr.Value.GetString(Text, ci);

            // A key with no entry shows as the key text itself, so the label is never null.
            if (translation == null)
            {
                translation = Text; // returns the key, which GETS DISPLAYED TO THE USER
            }

            return translation;
        }
    }
}
