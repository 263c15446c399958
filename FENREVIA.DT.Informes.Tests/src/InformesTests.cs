/*
 * Tests that fill small typed datasets in memory, pass each one to a report provider along with a
 * language code, and check the returned bytes for expected text fragments. Every report test
 * decodes the PDF with Texto and asserts on fragments in two formats. Report parameters appear as
 * "Name = value" and data row fields as "Column=value". One test checks the generated file name
 * for each document type without rendering anything.
 */
using System.Text;
using FENREVIA.DT.Informes.Datasources;
using FENREVIA.Shared.Common;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.DT.Informes.Tests
{
    [TestClass]
    public class InformesTests
    {
        // The stand-in's PDF holds its lines as plain ASCII text.
        private static string Texto(byte[] pdf)
        {
            // ASCII decoding turns every byte above 127 into '?', so assertions that go through
            // this helper may only look for plain ASCII fragments.
            return Encoding.ASCII.GetString(pdf);
        }

        [TestMethod]
        public void NombreFicheroPorTipoDeDocumento()
        {
            // The expected names show that empty third and fourth arguments are dropped together
            // with their underscore. For example, "7-12" with both empty gives
            // "Specifications_7-12.pdf". A non-empty "L1" or "FR" gets its own "_" suffix.
            Assert.AreEqual("QualityCertificate_7-12_L1.pdf", ReportFileInfoProvider.ObtenerNombreFichero(TiposDocumento.CertificadoCalidad, "7-12", "L1", ""));
            Assert.AreEqual("Specifications_7-12.pdf", ReportFileInfoProvider.ObtenerNombreFichero(TiposDocumento.Especificaciones, "7-12", "", ""));
            // This comparison is string to string and never goes through Texto, so the non-ASCII É
            // and the spaces in the expected name are safe to match.
            Assert.AreEqual("FICHA TÉCNICA DE USO_7-12_FR.pdf", ReportFileInfoProvider.ObtenerNombreFichero(TiposDocumento.FichaTecnicaPlastico, "7-12", "", "FR"));
            Assert.AreEqual("TituloInforme_7-12_ES.pdf", ReportFileInfoProvider.ObtenerNombreFichero(TiposDocumento.HojaSeguridad, "7-12", "", "ES"));
        }

        [TestMethod]
        public void FichaTecnicaPlasticoConSusTextosYSolidezIntemperie()
        {
            var ds = new dsFichaTecnicaPlastico();
            var fila = ds.DatosTecnicosPlastico.NewDatosTecnicosPlasticoRow();
            fila.Codigo = "7-12";
            fila.EsMasterbach = true;
            ds.DatosTecnicosPlastico.AddDatosTecnicosPlasticoRow(fila);
            var solidez = ds.SolidezIntemperie.NewSolidezIntemperieRow();
            solidez.Descripcion = "PP";
            solidez.Cantidad1 = 3;
            ds.SolidezIntemperie.AddSolidezIntemperieRow(solidez);

            // Only Codigo and EsMasterbach are set on the row; every other column stays DBNull.
            string pdf = Texto(new FichaTecnicaPlasticoReportProvider().GenerarReport(ds, "ES"));

            StringAssert.StartsWith(pdf, "%PDF-1.4");
            // The spaced form "Name = value" marks a report parameter, unlike the unspaced
            // "Column=value" used for row fields.
            StringAssert.Contains(pdf, "MetodoNorma = M");
            StringAssert.Contains(pdf, "Codigo=7-12");
            StringAssert.Contains(pdf, "EsMasterbach=True");
            // Descripcion and Cantidad1 sit side by side here, which matches their order among the
            // SolidezIntemperie columns.
            StringAssert.Contains(pdf, "Descripcion=PP; Cantidad1=3");
        }

        [TestMethod]
        public void FichaTecnicaFibraConSusTextos()
        {
            var ds = new dsFichaTecnicaFibra();
            var fila = ds.DatosTecnicosFibra.NewDatosTecnicosFibraRow();
            fila.Codigo = "7-12";
            fila.TemperaturaFusionMaxima = 260;
            ds.DatosTecnicosFibra.AddDatosTecnicosFibraRow(fila);

            string pdf = Texto(new FichaTecnicaFibraReportProvider().GenerarReport(ds, "EN"));

            // The expected parameter value is the same text as the parameter name.
            StringAssert.Contains(pdf, "PuntoFusion = PuntoFusion");
            // The short 260 is expected to print as plain "260".
            StringAssert.Contains(pdf, "TemperaturaFusionMaxima=260");
        }

        [TestMethod]
        public void HojaSeguridadRepartirTextosYEscenarios()
        {
            var ds = new dsHojaSeguridad();
            var componente = ds.ComponentesPeligrosos.NewComponentesPeligrososRow();
            componente.CAS = "100-00-0";
            ds.ComponentesPeligrosos.AddComponentesPeligrososRow(componente);
            foreach (string ruta in new[] { "/tmp/e1.png", "/tmp/e2.png" })
            {
                var escenario = ds.Escenarios.NewEscenariosRow();
                escenario.RutaImagen = ruta;
                ds.Escenarios.AddEscenariosRow(escenario);
            }

            string pdf = Texto(new HojaSeguridadReportProvider().GenerarReport(ds, "ES"));

            // Scenario images map to numbered parameters by row position starting at 1, so the
            // second row added fills PathEscenario2.
            StringAssert.Contains(pdf, "PathEscenario2 = /tmp/e2.png");
            // With only two scenario rows, PathEscenario3 is expected to be empty, so ")" closes
            // the PDF text string right after "= ".
            StringAssert.Contains(pdf, "PathEscenario3 = )");
            // The fragment spans three PDF text lines, each shown with Tj and advanced with T*. A
            // change to line layout or operators breaks this match even if the text is unchanged.
            StringAssert.Contains(pdf, "Subreport: crPeligrosos) Tj T*\n(Parameters:) Tj T*\n(  S1_CAS = S1_CAS");
            StringAssert.Contains(pdf, "CAS=100-00-0");
            // The crAnexoXVII block is expected even though the test adds rows only to
            // ComponentesPeligrosos and Escenarios.
            StringAssert.Contains(pdf, "Subreport: crAnexoXVII) Tj T*\n(Parameters:) Tj T*\n(  S3_ListadoExcepcion = S3_ListadoExcepcion");
        }

        [TestMethod]
        public void CertificadoConTituloYFechaImpresion()
        {
            var ds = new dsCertificado();
            var fila = ds.Certificado.NewCertificadoRow();
            fila.Codigo = "7-12";
            fila.SVHC = true;
            ds.Certificado.AddCertificadoRow(fila);

            string pdf = Texto(new CertificadoReportProvider().GenerarReport(ds, "EN"));

            StringAssert.Contains(pdf, "TituloInforme = TituloInforme");
            // The expected print date is built from the current time using the same "EN" code as
            // the culture, with the "d MMMM yyyy" pattern.
            StringAssert.Contains(pdf, "FechaImpresion = " + System.DateTime.Now.ToString("d MMMM yyyy", new System.Globalization.CultureInfo("EN")));
            StringAssert.Contains(pdf, "SVHC=True");
        }
    }
}
