/*
 * Renders the fiber technical sheet to PDF bytes: the DatosTecnicosFibra table is bound as the
 * report data, each localized text for idioma is set as a parameter of the same name, and the
 * report is exported. The texts come from the resource base name mapped to FichaTecnicaFibra.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using FENREVIA.Shared.Common;
using System.Resources;

namespace FENREVIA.DT.Informes
{
    public class FichaTecnicaFibraReportProvider
    {
        public byte[] GenerarReport(FENREVIA.DT.Informes.Datasources.dsFichaTecnicaFibra datasource, string idioma)
        {
            using (Reports.crFichaTecnicaFibra reportFichaTecnicaFibra = new Reports.crFichaTecnicaFibra())
            {
                reportFichaTecnicaFibra.SetDataSource(datasource.DatosTecnicosFibra);
                var textos = (new GestorTextosReport(new ResourceManager(ReportFileInfoProvider.ObtenerNamespace(TiposDocumento.FichaTecnicaFibra), System.Reflection.Assembly.GetExecutingAssembly())))
                    .ObtenerTextosDocumento(idioma);

                // Keys are used directly as parameter names, so each key must match a parameter
                // the report declares, such as TituloInforme.
                foreach (var texto in textos)
                {
                    reportFichaTecnicaFibra.SetParameterValue(texto.Key, texto.Value);
                }

                using (var stream = reportFichaTecnicaFibra.ExportToStream(ExportFormatType.PortableDocFormat))
                {
                    var enBuffer = new byte[stream.Length];
                    stream.Read(enBuffer, 0, (int)stream.Length);
                    return enBuffer;

                }
            }
        }
    }
}
