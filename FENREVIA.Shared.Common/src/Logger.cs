using System;
using System.Diagnostics;

namespace FENREVIA.Shared.Common
{
    /// <summary>
    /// Writes the application's log lines to the configured trace listeners.
    /// </summary>
    public static class Logger
    {
        public static void Debug(string mensaje)
        {
            Escribir("DEBUG", mensaje);
        }

        public static void Info(string mensaje)
        {
            Escribir("INFO", mensaje);
        }

        /// <summary>
        /// The exception may be null.
        /// </summary>
        public static void Error(string mensaje, Exception ex)
        {
            Escribir("ERROR", ex == null ? mensaje : string.Format("{0} {1}", mensaje, ex));
        }

        private static void Escribir(string nivel, string mensaje)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}", DateTime.Now, nivel, mensaje));
        }
    }
}
