/*
 * Renders the plastic technical sheet to PDF bytes, binding DatosTecnicosPlastico to the main
 * report and SolidezIntemperie to its first subreport, then setting each localized text for idioma
 * as a parameter before export.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using FENREVIA.Shared.Common;
using System.Resources;

namespace FENREVIA.DT.Informes
{
    public class FichaTecnicaPlasticoReportProvider
    {
        public byte[] GenerarReport(FENREVIA.DT.Informes.Datasources.dsFichaTecnicaPlastico datasource, string idioma)
        {
            using (Reports.crFichaTecnicaPlastico reportFichaTecnicaPlastico = new Reports.crFichaTecnicaPlastico())
            {
                reportFichaTecnicaPlastico.SetDataSource(datasource.DatosTecnicosPlastico);
                // The subreport is picked by position, so this relies on the intended target being
                // first in the report definition's subreport order.
                reportFichaTecnicaPlastico.Subreports[0].SetDataSource(datasource.SolidezIntemperie);
                // ObtenerNamespace maps this type to the FichaTecnica resources, a name without a
                // Plastico suffix.
                var textos = (new GestorTextosReport(new ResourceManager(ReportFileInfoProvider.ObtenerNamespace(TiposDocumento.FichaTecnicaPlastico), System.Reflection.Assembly.GetExecutingAssembly())))
                    .ObtenerTextosDocumento(idioma);

                foreach (var texto in textos)
                {
                    reportFichaTecnicaPlastico.SetParameterValue(texto.Key, texto.Value);
                }

                using (var stream = reportFichaTecnicaPlastico.ExportToStream(ExportFormatType.PortableDocFormat))
                {
                    var enBuffer = new byte[stream.Length];
                    stream.Read(enBuffer, 0, (int)stream.Length);
                    return enBuffer;

                }
            }
        }
    }
}
