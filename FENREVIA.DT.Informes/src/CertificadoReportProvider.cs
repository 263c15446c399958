/*
 * Renders the certificate report to PDF bytes: the Certificado table is bound as the report data,
 * every localized text for idioma is set as a report parameter, and the print date is added before
 * export. The texts come from the resource base name that ReportFileInfoProvider maps to
 * TiposDocumento.Certificado.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using FENREVIA.Shared.Common;
using System;
using System.Resources;

namespace FENREVIA.DT.Informes
{
    public class CertificadoReportProvider
    {
        public byte[] GenerarReport(FENREVIA.DT.Informes.Datasources.dsCertificado datasource, string idioma)
        {
            using (Reports.crCertificado reportCertificado = new Reports.crCertificado())
            {
                reportCertificado.SetDataSource(datasource.Certificado);

                var textos = (new GestorTextosReport(new ResourceManager(ReportFileInfoProvider.ObtenerNamespace(TiposDocumento.Certificado), System.Reflection.Assembly.GetExecutingAssembly())))
                    .ObtenerTextosDocumento(idioma);

                foreach (var texto in textos)
                {
                    reportCertificado.SetParameterValue(texto.Key, texto.Value);
                }
                // The date uses idioma as a culture name, so the month name follows that language,
                // and a name .NET does not recognize makes CultureInfo throw.
                reportCertificado.SetParameterValue("FechaImpresion", DateTime.Now.ToString("d MMMM yyyy", new System.Globalization.CultureInfo(idioma)));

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
