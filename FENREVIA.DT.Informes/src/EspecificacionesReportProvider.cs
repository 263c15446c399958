/*
 * Renders the specifications report to PDF bytes; no parameters or localized texts are set, so all
 * content comes from the bound data and the report definition.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using FENREVIA.Shared.Common;
using System.Resources;

namespace FENREVIA.DT.Informes
{
    public class EspecificacionesReportProvider
    {
        public byte[] GenerarReport(FENREVIA.DT.Informes.Datasources.dsEspecificaciones datasource)
        {
            using (Reports.crEspecificaciones reportEspecificaciones = new Reports.crEspecificaciones())
            {
                // The whole dataset is passed, so every table it holds reaches the report, unlike
                // the providers that bind one table.
                reportEspecificaciones.SetDataSource(datasource);

                using (var stream = reportEspecificaciones.ExportToStream(ExportFormatType.PortableDocFormat))
                {
                    var enBuffer = new byte[stream.Length];
                    stream.Read(enBuffer, 0, (int)stream.Length);
                    return enBuffer;

                }
            }
        }
    }
}
