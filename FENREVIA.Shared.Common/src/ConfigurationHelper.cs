using System.Configuration;

namespace FENREVIA.Shared.Common
{
    /// <summary>
    /// Reads the application settings (appSettings) of the running program's config file.
    /// </summary>
    public static class ConfigurationHelper
    {
        /// <summary>
        /// Null when the key is missing.
        /// </summary>
        public static string GetStringConfiguration(string clave)
        {
            return ConfigurationManager.AppSettings[clave];
        }

        /// <summary>
        /// False when the key is missing or is not a boolean.
        /// </summary>
        public static bool GetBooleanConfiguration(string clave)
        {
            bool valor;
            return bool.TryParse(GetStringConfiguration(clave), out valor) && valor;
        }

        /// <summary>
        /// Null when the key is missing or is not a number.
        /// </summary>
        public static short? GetShortConfiguration(string clave)
        {
            short valor;
            return short.TryParse(GetStringConfiguration(clave), out valor) ? valor : (short?)null;
        }
    }
}
