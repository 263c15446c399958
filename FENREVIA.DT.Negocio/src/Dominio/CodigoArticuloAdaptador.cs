/*
 * Converts article codes between an internal form and an Albaran form by swapping prefixes defined
 * in Constantes. It also resolves the internal code an article maps to through
 * ArticuloRepositorio. The conversions trim their input, and they return null, empty or
 * whitespace-only codes exactly as given, untrimmed.
 */
using FENREVIA.DT.Negocio.Datos;
using FENREVIA.DT.Negocio.Modelo;
using System;
using System.Collections.Generic;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class CodigoArticuloAdaptador
    {
        public string CodigoArticuloAlbaran(string codigoArticulo)
        {
            if (!String.IsNullOrWhiteSpace(codigoArticulo))
            {
                codigoArticulo = codigoArticulo.Trim();

                // Ibi codes: the internal prefix "7" becomes "7-", for example "7123" becomes
                // "7-123". This test runs before the MdR test, so at most one prefix swap happens.
                if (codigoArticulo.StartsWith(Constantes.CodigoArticuloPrefijoIbiInterno))
                    return Constantes.CodigoArticuloPrefijoIbiAlbaran
                        + codigoArticulo.Substring(Constantes.CodigoArticuloPrefijoIbiInterno.Length);

                // The MdR Albaran prefix is empty, so an MdR code only loses its "9": "9456"
                // becomes "456".
                if (codigoArticulo.StartsWith(Constantes.CodigoArticuloPrefijoMdRInterno))
                    return Constantes.CodigoArticuloPrefijoMdRAlbaran
                        + codigoArticulo.Substring(Constantes.CodigoArticuloPrefijoMdRInterno.Length);
            }
            return codigoArticulo;
        }

        public string CodigoArticuloFENREVIAFiltro(string codigoArticuloFiltro)
        {
            if (!String.IsNullOrWhiteSpace(codigoArticuloFiltro))
            {
                codigoArticuloFiltro = codigoArticuloFiltro.Trim();

                // Only the Ibi prefix is reversed, for example "7-123" becomes "7123". Any other
                // code comes back trimmed but otherwise unchanged.
                if (codigoArticuloFiltro.StartsWith(Constantes.CodigoArticuloPrefijoIbiAlbaran))
                    return Constantes.CodigoArticuloPrefijoIbiInterno +
                        codigoArticuloFiltro.Substring(Constantes.CodigoArticuloPrefijoIbiAlbaran.Length);
            }
            return codigoArticuloFiltro;
        }

        public string CodigoInterno(Articulo articulo)
        {
            // A null article raises an ArgumentException with no message.
            if (articulo == null)
                throw new ArgumentException();

            // Only kits go to the repository. For a kit, a mapped internal code replaces
            // IdArticulo when one exists.
            if (articulo.EsKit)
                return CodigoInterno(articulo.IdArticulo);

            return articulo.IdArticulo;
        }

        public string CodigoInterno(string codigoArticulo)
        {
            // Each call creates a new repository.
            var repo = new ArticuloRepositorio();
            var s = repo.ObtenerArticuloInterno(codigoArticulo);
            // A null or empty result means there is no mapping, so the input code is returned as
            // it was.
            if (!string.IsNullOrEmpty(s))
                return s;

            return codigoArticulo;
        }

        [Obsolete("No es fiable al 100%. No usar")]
        public List<string> CodigoArticuloFENREVIAPosibles(string codigoArticuloAlbaran)
        {
            var retVal = new List<string>();

            // The raw input always comes first, even when it is null or blank, and it is never
            // trimmed.
            retVal.Add(codigoArticuloAlbaran);
            if (!String.IsNullOrWhiteSpace(codigoArticuloAlbaran))
            {
                codigoArticuloAlbaran = codigoArticuloAlbaran.Trim();

                // Tracing the two branches: "7-12" yields ["7-12", "712"], because it starts with
                // "7" and so gets no "9" form; "345" yields ["345", "9345"].
                if (codigoArticuloAlbaran.StartsWith(Constantes.CodigoArticuloPrefijoIbiAlbaran))
                    retVal.Add(Constantes.CodigoArticuloPrefijoIbiInterno +
                        codigoArticuloAlbaran.Substring(Constantes.CodigoArticuloPrefijoIbiAlbaran.Length));

                if (!codigoArticuloAlbaran.StartsWith(Constantes.CodigoArticuloPrefijoIbiInterno)
                    && !codigoArticuloAlbaran.StartsWith(Constantes.CodigoArticuloPrefijoMdRInterno))
                {
                    retVal.Add(Constantes.CodigoArticuloPrefijoMdRInterno + codigoArticuloAlbaran);
                }
            }
            return retVal;
        }

    }
}
