/*
 * Typed access to values kept in the Plugin.Settings store. Each property reads through
 * CrossSettings.Current, falling back to a default when the key is missing, and writes with
 * AddOrUpdateValue. Login state and remembered credentials live here. HttpHelper reads the service
 * address, user and password from here each time it builds a client.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace FENREVIA.OfertasAPP.Negocio.Helpers
{
    public static class Settings
    {
        #region Setting Constants

        /// <summary>
        /// These key strings identify values already stored on the device. Renaming one leaves the
        /// earlier value unreachable, and its getter then returns the default.
        /// </summary>
        private const string SettingsKey = "settings_key";
        private static readonly string SettingsDefault = string.Empty;

        private const string IsLoggedInTokenKey = "isloggedid_key";
        private static readonly bool IsLoggedInTokenDefault = false;

        private const string LastUserTokenKey = "lastUser_key";
        private static readonly string LastUserTokenDefault = string.Empty;

        private const string LastPasswordTokenKey = "lastPassword_key";
        private static readonly string LastPasswordTokenDefault = string.Empty;

        private const string IsRememberTokenKey = "isRemember_key";
        private static readonly bool IsRememberTokenDefault = false;

        #endregion

        /// <summary>
        /// Resolved on each access rather than cached in a field.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        public static string GeneralSettings
        {
            get => AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            set => AppSettings.AddOrUpdateValue(SettingsKey, value);
        }

        public static bool IsLoggedIn
        {
            // Returns false until a value has been written under its key.
            get => AppSettings.GetValueOrDefault(IsLoggedInTokenKey, IsLoggedInTokenDefault);
            set => AppSettings.AddOrUpdateValue(IsLoggedInTokenKey, value);
        }

        public static string LastUser
        {
            get => AppSettings.GetValueOrDefault(LastUserTokenKey, LastUserTokenDefault);
            set => AppSettings.AddOrUpdateValue(LastUserTokenKey, value);
        }

        public static string LastPassword
        {
            get => AppSettings.GetValueOrDefault(LastPasswordTokenKey, LastPasswordTokenDefault);
            set => AppSettings.AddOrUpdateValue(LastPasswordTokenKey, value);
        }

        public static bool IsRemember
        {
            get => AppSettings.GetValueOrDefault(IsRememberTokenKey, IsRememberTokenDefault);
            set => AppSettings.AddOrUpdateValue(IsRememberTokenKey, value);
        }

        // The service the app calls and its credentials: set on the device (the console device
        // stand-in's --service), pointing at this machine by default.
        public static string ServiceBaseAddress
        {
            // Uses a literal key rather than a constant, so the getter and setter must keep the
            // same string.
            get => AppSettings.GetValueOrDefault("serviceBaseAddress_key", "http://127.0.0.1:18080/");
            set => AppSettings.AddOrUpdateValue("serviceBaseAddress_key", value);
        }

        /// <summary>
        /// No setter in this class, so these two values come either from the store or from their
        /// defaults.
        /// </summary>
        public static string ServiceUser => AppSettings.GetValueOrDefault("serviceUser_key", "webservice");

        public static string ServicePassword => AppSettings.GetValueOrDefault("servicePassword_key", string.Empty);
    }
}
