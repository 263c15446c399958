// Device stand-in: the console "phone". It starts the app against the service named on the command
// line and reads a person's (or a test's, or tmux's) commands from stdin, one a line.
using System;
using System.Threading;

namespace OfertasAppConsole
{
    static class Program
    {
        static int Main(string[] args)
        {
            string service = null, settings = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--service") service = args[i + 1];
                else if (args[i] == "--settings") settings = args[i + 1];
                else { Console.Error.WriteLine("usage: OfertasAppConsole.exe [--service http://127.0.0.1:18080/] [--settings FILE]"); return 2; }
            }
            var output = new object();
            Action<string> print = text => { lock (output) Console.WriteLine("\n" + text + "\n> "); };
            print(ConsoleDevice.Help);
            using (var device = ConsoleDevice.Start(settings, service, print))
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim() == "quit") break;
                    string error = device.Do(line);
                    if (error != null) print(error);
                    else if (line.Trim() == "show" || line.Trim() == "") device.Show();
                }
                Thread.Sleep(200);
            }
            return 0;
        }
    }
}
