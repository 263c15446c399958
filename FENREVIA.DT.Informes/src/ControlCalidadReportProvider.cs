/*
 * Renders the quality-control certificate to PDF bytes from the whole dataset, setting only the
 * modification date parameter; unlike the other providers, it takes no language and loads no
 * localized texts.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using FENREVIA.DT.Informes.Datasources;
using FENREVIA.Shared.Common;
using System;
using System.Globalization;
using System.Resources;

namespace FENREVIA.DT.Informes
{
    public class ControlCalidadReportProvider
    {
        public byte[] GenerarReport(FENREVIA.DT.Informes.Datasources.dsCertificadoCalidad datasource)
        {
            //Para dar formato a la fecha
            CultureInfo provider = new CultureInfo("en");

            using (Reports.crCertificadoCalidad reportCertificado = new Reports.crCertificadoCalidad())
            {
                reportCertificado.SetDataSource(datasource);
                // The format dd-MMMM-yyyy with the English culture gives a two-digit day, the full
                // English month name and a four-digit year, whatever the server's culture.
                reportCertificado.SetParameterValue("FechaModificacion", DateTime.Now.ToString("dd-MMMM-yyyy", provider));

                using (var stream = reportCertificado.ExportToStream(ExportFormatType.PortableDocFormat))
                {
                    var enBuffer = new byte[stream.Length];
                    stream.Read(enBuffer, 0, (int)stream.Length);
                    return enBuffer;

                }
            }
        }
    }
}
