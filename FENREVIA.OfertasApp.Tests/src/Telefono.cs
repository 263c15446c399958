using System;
using System.Configuration;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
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
            return Device.WaitFor(esperado, 60000);
        }

        /// <summary>Once the screen shows a control or item matching patron (its number as group 1), runs orden with that number.</summary>
        string Sobre(string patron, Func<string, string> orden, string esperado)
        {
            Match m;
            for (int i = 0; !(m = Regex.Match(Device.Screen, patron)).Success; i++)
            {
                if (i > 1200) throw new TimeoutException(patron + " not shown; the screen is:\n" + Device.Screen);
                Thread.Sleep(50);
            }
            return Hacer(orden(m.Groups[1].Value), esperado);
        }

        /// <summary>Taps the control or row drawn as "[N] texto".</summary>
        public string Tocar(string texto, string esperado) => Sobre(@"\[(\d+)\] " + Regex.Escape(texto), n => "tap " + n, esperado);

        /// <summary>Picks, in picker N, the item drawn as texto.</summary>
        public string Elegir(int n, string texto) => Sobre(@"\[" + n + @"\] picker.*\n    items: (?:.*  )?(\d+)\) " + Regex.Escape(texto) + "(  |\n|$)",
            k => "pick " + n + " " + k, "[" + n + "] picker \"" + texto + "\"");

        public string Ajustes => File.ReadAllText(Path.Combine(carpeta, "settings.txt"));

        public void Dispose()
        {
            Device.Dispose();
            Directory.Delete(carpeta, true);
        }
    }
}
