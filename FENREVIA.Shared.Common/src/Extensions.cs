using System.Globalization;
using System.IO;
using System.Linq;

namespace FENREVIA.Shared.Common
{
    public static class Extensions
    {
        /// <summary>
        /// Characters no file system accepts in a name (Windows' set as well as this one's).
        /// </summary>
        private static readonly char[] CaracteresNoValidos =
            Path.GetInvalidFileNameChars().Union("\\/:*?\"<>|".ToCharArray()).ToArray();

        /// <summary>
        /// Each character not allowed in a file name becomes '_'.
        /// </summary>
        public static string ToValidFileName(this string nombre)
        {
            return new string(nombre.Select(c => CaracteresNoValidos.Contains(c) || char.IsControl(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// A language code ("ES") as a culture name ("es"); culture names stay as they are.
        /// </summary>
        public static string ToCultureString(this string idioma)
        {
            return idioma.Length == 2 ? idioma.ToLowerInvariant() : idioma;
        }

        /// <summary>
        /// A culture name ("es", "en-GB") as the ERP's language code ("ES", "EN").
        /// </summary>
        public static string ToM3LanguageString(this string idioma)
        {
            return new CultureInfo(idioma).TwoLetterISOLanguageName.ToUpperInvariant();
        }

        public static byte[] ToByteArray(this Stream stream)
        {
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }
            using (var memoria = new MemoryStream())
            {
                stream.CopyTo(memoria);
                return memoria.ToArray();
            }
        }

        public static void GuardarFichero(this byte[] datos, string ruta)
        {
            File.WriteAllBytes(ruta, datos);
        }

        public static void GuardarTextoFichero(this string texto, string ruta)
        {
            File.WriteAllText(ruta, texto);
        }
    }
}
