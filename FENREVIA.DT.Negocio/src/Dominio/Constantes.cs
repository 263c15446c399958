/*
 * Shared string constants. The type codes are compared with Articulo.TipoArticulo, and the
 * internal and Albaran prefixes drive CodigoArticuloAdaptador's code conversions.
 */
namespace FENREVIA.DT.Negocio.Dominio
{
    public class Constantes
    {
        public const string PrefijoArticuloFiltro = "95";
        public const string GrupoArticuloMBS5 = "MB-S5";

        public const string TipoFibra = "F";
        public const string TipoPlastico = "P";

        public const string CodigoArticuloPrefijoIbiInterno = "7";
        public const string CodigoArticuloPrefijoIbiAlbaran = "7-";

        public const string CodigoArticuloPrefijoMdRInterno = "9";
        /// <summary>
        /// Because this prefix is empty, converting an MdR code to Albaran form just drops the
        /// internal prefix.
        /// </summary>
        public const string CodigoArticuloPrefijoMdRAlbaran = "";

        public const string FormulaKIT = "KIT";
    }
}
