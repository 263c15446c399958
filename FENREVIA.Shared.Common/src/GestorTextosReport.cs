using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace FENREVIA.Shared.Common
{
    /// <summary>
    /// Reads a report's texts in a language from a resource set: either the one given to the
    /// constructor, or the one a document id was registered with.
    /// </summary>
    public class GestorTextosReport
    {
        private static readonly Dictionary<int, ResourceManager> TextosDocumentos = new Dictionary<int, ResourceManager>();

        private readonly ResourceManager _textos;

        public GestorTextosReport()
        {
        }

        public GestorTextosReport(ResourceManager textos)
        {
            _textos = textos;
        }

        /// <summary>
        /// Names the resource set that holds the texts of a document id.
        /// </summary>
        public static void RegistrarDocumento(int idDocumento, ResourceManager textos)
        {
            lock (TextosDocumentos)
            {
                TextosDocumentos[idDocumento] = textos;
            }
        }

        public string ObtenerTextoDocumento(string clave, string idioma)
        {
            return _textos.GetString(clave, new CultureInfo(idioma));
        }

        public string ObtenerTextoDocumento(int idDocumento, string clave, string idioma)
        {
            return new GestorTextosReport(Textos(idDocumento)).ObtenerTextoDocumento(clave, idioma);
        }

        /// <summary>
        /// Every text of the set, by key, in the language asked for; keys missing in that
        /// language take the neutral text.
        /// </summary>
        public List<KeyValuePair<string, string>> ObtenerTextosDocumento(string idioma)
        {
            var cultura = new CultureInfo(idioma);
            return _textos.GetResourceSet(CultureInfo.InvariantCulture, true, true)
                .Cast<DictionaryEntry>()
                .Where(e => e.Value is string)
                .Select(e => (string)e.Key)
                .OrderBy(k => k)
                .Select(k => new KeyValuePair<string, string>(k, _textos.GetString(k, cultura)))
                .ToList();
        }

        public List<KeyValuePair<string, string>> ObtenerTextosDocumento(int idDocumento, string idioma)
        {
            return new GestorTextosReport(Textos(idDocumento)).ObtenerTextosDocumento(idioma);
        }

        private static ResourceManager Textos(int idDocumento)
        {
            lock (TextosDocumentos)
            {
                return TextosDocumentos[idDocumento];
            }
        }
    }
}
