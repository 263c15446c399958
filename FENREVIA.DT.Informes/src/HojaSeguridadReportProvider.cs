/*
 * Renders the safety sheet to PDF bytes: DatosSeguridad feeds the main report and four tables feed
 * subreports looked up by name, localized texts are routed by key prefix, and up to five scenario
 * paths become parameters before export. A text that a target report cannot take is skipped, and
 * generation goes on.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using FENREVIA.Shared.Common;
using System;
using System.Resources;

namespace FENREVIA.DT.Informes
{
    public class HojaSeguridadReportProvider
    {
        public byte[] GenerarReport(FENREVIA.DT.Informes.Datasources.dsHojaSeguridad datasource, string idioma)
        {
            using (Reports.crHojaSeguridad reportHojaSeguridad = new Reports.crHojaSeguridad())
            {
                reportHojaSeguridad.SetDataSource(datasource.DatosSeguridad);
                reportHojaSeguridad.Subreports["crPeligrosos"].SetDataSource(datasource.ComponentesPeligrosos);
                reportHojaSeguridad.Subreports["crAnexoXIV"].SetDataSource(datasource.SVHCAnexo14);
                reportHojaSeguridad.Subreports["crAnexoXVII"].SetDataSource(datasource.SVHCAnexo17);
                reportHojaSeguridad.Subreports["crNormas"].SetDataSource(datasource.Normas);

                var textos = (new GestorTextosReport(new ResourceManager(ReportFileInfoProvider.ObtenerNamespace(TiposDocumento.HojaSeguridad), System.Reflection.Assembly.GetExecutingAssembly())))
                    .ObtenerTextosDocumento(idioma);

                foreach (var texto in textos)
                {
                    try
                    {
                        // Routing by prefix: S1_ goes to crPeligrosos, S2_ to crNormas and S3_ to
                        // both annex subreports, so a key S3_X is set three times, counting the
                        // main report.
                        if (texto.Key.StartsWith("S1_"))
                            reportHojaSeguridad.SetParameterValue(texto.Key, texto.Value, reportHojaSeguridad.Subreports["crPeligrosos"].Name);
                        if (texto.Key.StartsWith("S2_"))
                            reportHojaSeguridad.SetParameterValue(texto.Key, texto.Value, reportHojaSeguridad.Subreports["crNormas"].Name);
                        if (texto.Key.StartsWith("S3_"))
                        {
                            reportHojaSeguridad.SetParameterValue(texto.Key, texto.Value, reportHojaSeguridad.Subreports["crAnexoXIV"].Name);
                            reportHojaSeguridad.SetParameterValue(texto.Key, texto.Value, reportHojaSeguridad.Subreports["crAnexoXVII"].Name);
                        }
                        // The main report is tried last for each key, so a failure here keeps the
                        // subreport values already set, while a failing subreport call skips the
                        // rest of that key.
                        reportHojaSeguridad.SetParameterValue(texto.Key, texto.Value);
                    }
                    catch
                    {
                        //Falta algún parámetro
                    }
                }

                for (int cont = 0; cont < 5; cont++)
                {
                    // With 3 scenario rows, PathEscenario1 to 3 get column 0 of rows 0 to 2, and
                    // PathEscenario4 and 5 get an empty string; rows past the fifth are ignored.
                    string path = datasource.Escenarios.Rows.Count > cont ? datasource.Escenarios.Rows[cont][0].ToString() : string.Empty;
                    reportHojaSeguridad.SetParameterValue("PathEscenario" + (cont + 1).ToString(), path);
                }

                using (var stream = reportHojaSeguridad.ExportToStream(ExportFormatType.PortableDocFormat))
                {
                    var enBuffer = new byte[stream.Length];
                    stream.Read(enBuffer, 0, (int)stream.Length);
                    return enBuffer;

                }
            }
        }
    }
}
