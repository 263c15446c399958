using System;
using System.Configuration;
using System.IO;
using OfertasAppConsole;

namespace FENREVIA.OfertasApp.Tests
{
    /// <summary>
    /// The app on the console device stand-in, with settings of its own. The service it calls is
    /// appSetting UrlServicio (App.config), the host on this machine.
    /// </summary>
    public sealed class Telefono : IDisposable
    {
        public static string Servicio => ConfigurationManager.AppSettings["UrlServicio"];

        readonly string carpeta = Path.Combine(Path.GetTempPath(), "ofertasapp-" + Guid.NewGuid().ToString("N"));
        public ConsoleDevice Device { get; }

        /// <summary>Starts the app; with a saved login it opens on the menu, as after a login.</summary>
        public Telefono(bool conectado = false)
        {
            Directory.CreateDirectory(carpeta);
            string ajustes = Path.Combine(carpeta, "settings.txt");
            if (conectado) File.WriteAllText(ajustes, "isloggedid_key\tTrue\n");
            Device = ConsoleDevice.Start(ajustes, Servicio);
        }

        /// <summary>Carries out a console command (type, pick, toggle, tap, back, ok) and returns the screen once it shows esperado.</summary>
        public string Hacer(string orden, string esperado)
        {
            string error = Device.Do(orden);
            if (error != null) throw new InvalidOperationException(error + "\n" + Device.Screen);
            return Device.WaitFor(esperado);
        }

        public string Ajustes => File.ReadAllText(Path.Combine(carpeta, "settings.txt"));

        public void Dispose()
        {
            Device.Dispose();
            Directory.Delete(carpeta, true);
        }
    }
}
