/*
 * Maps each document type to the resource base name that holds its localized texts and to the PDF
 * file name offered for it. The report providers call ObtenerNamespace to build their
 * ResourceManager, and ObtenerNombreFichero uses it to look up a localized title.
 */
using FENREVIA.Shared.Common;
using System.Resources;

namespace FENREVIA.DT.Informes
{
    public class ReportFileInfoProvider
    {
        public static string ObtenerNombreFichero(TiposDocumento tipoDocumento, string articuloAlbaran, string lote, string idioma)
        {
            string nombreFichero = string.Empty;
            // Only an exact, case-sensitive "ES" picks Spanish titles; any other value, including
            // "es" or "FR", falls back to English for the title, while idioma itself still goes
            // into the name.
            string idiomaTitulo = (idioma == "ES") ? "ES" : "EN";
            GestorTextosReport gestorTextos = new GestorTextosReport(new ResourceManager(ReportFileInfoProvider.ObtenerNamespace(tipoDocumento)
                , System.Reflection.Assembly.GetExecutingAssembly()));

            switch (tipoDocumento)
            {
                case TiposDocumento.CertificadoCalidad:
                    nombreFichero = string.Format("QualityCertificate_{0}_{1}.pdf", articuloAlbaran, lote);
                    break;
                case TiposDocumento.Especificaciones:
                    nombreFichero = string.Format("Specifications_{0}.pdf", articuloAlbaran);
                    break;
                case TiposDocumento.FichaTecnicaPlastico:
                case TiposDocumento.FichaTecnicaFibra:
                // These four types take their file name prefix from the TituloInforme text: for
                // example, FichaTecnicaFibra with article A1 and idioma FR gives "<English
                // title>_A1_FR.pdf". Lote is used only by the quality certificate.
                case TiposDocumento.HojaSeguridad:
                case TiposDocumento.Certificado:
                    string titulo = gestorTextos.ObtenerTextoDocumento("TituloInforme", idiomaTitulo);
                    nombreFichero = string.Format("{0}_{1}_{2}.pdf", titulo.ToValidFileName(), articuloAlbaran, idioma);
                    break;
                default:
                    nombreFichero = string.Format("Document_{0}.pdf", articuloAlbaran);
                    break;
            }

            return nombreFichero;
        }
        public static string ObtenerNamespace(TiposDocumento tipoDocumento)
        {
            switch (tipoDocumento)
            {
                case TiposDocumento.FichaTecnicaPlastico:
                    return "FENREVIA.DT.Informes.Recursos.FichaTecnica";
                case TiposDocumento.FichaTecnicaFibra:
                    return "FENREVIA.DT.Informes.Recursos.FichaTecnicaFibra";
                case TiposDocumento.HojaSeguridad:
                    return "FENREVIA.DT.Informes.Recursos.HojaSeguridad";
                case TiposDocumento.Certificado:
                    return "FENREVIA.DT.Informes.Recursos.Certificado";
                // Types without localized texts, such as CertificadoCalidad and Especificaciones,
                // get an empty base name.
                default: return string.Empty;
            }
        }
    }
}
