/*
 * Runs DocumentacionTecnicaAPI against a database seeded with raw SQL through Ejecutar, covering
 * document listings by article and client, the refresh of a client's selectable lots from
 * deliveries, and the generation of each report type. Report bytes are turned into text by Texto
 * and checked by substring, so each assertion depends on the exact "Name=value; " layout and
 * number formatting of the rendered fields. The expected strings show article codes rendered with
 * a hyphen after the first character (7T0501 as 7-T0501), while the kit code 9T0503 is rendered as
 * T0503. One DocumentacionTecnicaAPI instance serves all the calls inside a test.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FENREVIA.DT.Negocio.Dominio;
using FENREVIA.DT.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.DT.Negocio.Tests
{
    [TestClass]
    public class DocumentosTests : PruebaBaseDatos
    {
        /// <summary>
        /// MSTest creates a new class instance for each test method, so this API object is not
        /// shared between tests.
        /// </summary>
        private readonly DocumentacionTecnicaAPI api = new DocumentacionTecnicaAPI();

        /// <summary>
        /// Flattens each document to "albaran code, article code, blocked flag" so
        /// CollectionAssert.AreEqual checks both the order and the content of a listing; the bool
        /// renders as True or False.
        /// </summary>
        private static string[] Lista(System.Collections.Generic.IEnumerable<Documento> documentos)
        {
            return documentos.Select(d => d.CodigoArticuloAlbaran + " " + d.CodigoArticulo + " " + d.Bloqueado).ToArray();
        }

        [TestMethod]
        public void ListasDeDocumentosPorArticuloYCliente()
        {
            // 7T0501 is created with the default article type and 7T0502 with "F"; only the
            // plastic row is blocked, only 7T0501 has a quality-control lot, and only 7T0502 is
            // linked to client CT05.
            NuevoArticulo("7T0501", "Azul T05");
            NuevoArticulo("7T0502", "Fibra T05", "F");
            Ejecutar(@"INSERT INTO dt.plasticodt (idarticulo, bloqueado) VALUES ('7T0501', true);
                INSERT INTO dt.fibradt (idarticulo) VALUES ('7T0502');
                INSERT INTO dt.controlcalidad (idarticulo, lote, orden, parametro) VALUES ('7T0501', 'L1', 1, 'Densidad');
                INSERT INTO dt.dt_articulo_cliente (idarticulo, cliente) VALUES ('7T0502', 'CT05');");

            // The lot filter "l" still finds lot "L1", so the expected result implies a
            // case-insensitive match; the search code "7-T050" uses the hyphenated form yet finds
            // the unhyphenated 7T0501.
            var lote = api.SeleccionarCertificadosCalidad("7-T050", "l", "").Single();
            Assert.AreEqual("7-T0501 7T0501 L1", lote.CodigoArticuloAlbaran + " " + lote.CodigoArticulo + " " + lote.Lote);
            // With an empty client filter both technical sheets are listed, each carrying the
            // blocked flag of its plastic or fiber row (7T0502 has no flag set and shows False).
            CollectionAssert.AreEqual(new[] { "7-T0501 7T0501 True", "7-T0502 7T0502 False" }, Lista(api.SeleccionarFichasTecnicas("7-T050", "")));
            // Filtering by CT05 leaves only the article linked to that client in
            // dt.dt_articulo_cliente.
            CollectionAssert.AreEqual(new[] { "7-T0502 7T0502 False" }, Lista(api.SeleccionarFichasTecnicas("7-T050", "CT05")));
            // Safety sheets, certificates and specifications list only 7T0501, the article with a
            // plastic row, even though 7T0502 matches the same code search.
            CollectionAssert.AreEqual(new[] { "7-T0501 7T0501 True" }, Lista(api.SeleccionarHojasSeguridad("7-T050", "")));
            CollectionAssert.AreEqual(new[] { "7-T0501 7T0501 True" }, Lista(api.SeleccionarCertificados("7-T050", "")));
            CollectionAssert.AreEqual(new[] { "7-T0501 7T0501 True" }, Lista(api.SeleccionarEspecificaciones("7-T050", "")));
        }

        [TestMethod]
        public void RefrescarDatosSeleccionDesdeLasEntregas()
        {
            NuevoArticulo("7T0501", "Azul T05");
            // Lots L1 and L2 both exist in quality control, but the client-lot link table names
            // only L2 while the delivery table names only L1, so the source of the listed lots can
            // be told apart.
            Ejecutar(@"INSERT INTO dt.controlcalidad (idarticulo, lote, orden, parametro) VALUES ('7T0501', 'L1', 1, 'D'), ('7T0501', 'L2', 1, 'D');
                INSERT INTO dt.dt_articulo_cliente_lote (idarticulo, cliente, lote) VALUES ('7T0501', 'CT05', 'L2');
                INSERT INTO m3.entrega (cliente, idarticulo, lote) VALUES ('CT05', '7T0501', 'L1');");
            // The lambda queries again on each call, so every assertion sees the lots as stored at
            // that moment.
            System.Func<string[]> lotes = () => api.SeleccionarCertificadosCalidad("7T0501", "", "CT05").Select(d => d.Lote).ToArray();
            // Before any refresh the client's lots come from the link table alone.
            CollectionAssert.AreEqual(new[] { "L2" }, lotes());

            // After refreshing with the hyphenated code, the listed lots match the delivery (L1)
            // and L2 is no longer listed.
            api.RefrescarDatosSeleccionDocumentosFiltro("CT05", "7-T0501", "", 0);
            CollectionAssert.AreEqual(new[] { "L1" }, lotes());

            Ejecutar("DELETE FROM m3.entrega WHERE idarticulo = '7T0501'");
            // With the deliveries deleted, refreshing for lot L1 leaves the client with no
            // selectable lots.
            api.RefrescarDatosSeleccionDocumentos("CT05", "7T0501", "L1", 0);
            CollectionAssert.AreEqual(new string[0], lotes());
        }

        [TestMethod]
        public void CertificadoCalidadDelLote()
        {
            NuevoArticulo("7T0501", "Azul T05");
            // Method at characters 1-9 and unit at 39-45 of the long description.
            string larga = "#ISO-1183" + new string(' ', 30) + "kg/m3  ";
            // Both parameters share the padded long description; Humedad has a text specification
            // and no range, Densidad has a numeric range and no text, and their orden values are 2
            // and 1.
            Ejecutar(@"INSERT INTO dt.cliente (idcliente, descripcion) VALUES ('CT05', 'Plasticos T05');
                INSERT INTO dt.controlcalidad (idarticulo, lote, orden, parametro, valor, especificacion, especificaciondesde, especificacionhasta, descripcionlarga)
                VALUES ('7T0501', 'L1', 2, 'Humedad', 0.2, '< 0.5', NULL, NULL, @p0), ('7T0501', 'L1', 1, 'Densidad', 1.2, NULL, 1.1, 1.3, @p0)", larga);

            string nombre;
            string pdf = Texto(api.GenerarReportControlCalidad("7T0501", "L1", "CT05", out nombre));

            // Certificate file names follow "QualityCertificate_<hyphenated code>_<lot>.pdf".
            Assert.AreEqual("QualityCertificate_7-T0501_L1.pdf", nombre);
            // Worked positions, 0-based: "#ISO-1183" fills 0–8, the 30 spaces fill 9–38 and "kg/m3
            // " fills 39–45, so Unidad keeps both trailing spaces and Metodo is "ISO-1183 " (1–9,
            // skipping '#' and taking one padding space). With no text specification the range
            // 1.1/1.3 is formatted with two decimals; Cliente comes from dt.cliente and no
            // client-article description was seeded.
            StringAssert.Contains(pdf, "Codigo=7-T0501; Descripcion=Azul T05; DescripcionArticuloCliente=; Cliente=Plasticos T05; NumeroBatch=L1; ParametroNombre=Densidad; ParametroValor=1.2; Especificacion=1.10/1.30; Unidad=kg/m3  ; Metodo=ISO-1183 ");
            // A text specification is printed as stored, with no range formatting.
            StringAssert.Contains(pdf, "ParametroNombre=Humedad; ParametroValor=0.2; Especificacion=< 0.5");
        }

        [TestMethod]
        public void FichaTecnicaPlasticoSeCalculaSiNoExiste()
        {
            NuevoArticulo("7T0501", "Azul T05");
            // No dt.fichatecnica row is seeded; everything the report needs is in the plastic row,
            // the additive and polymer tables and their ES translations.
            Ejecutar(@"INSERT INTO dt.idioma (ididioma, descripcion) VALUES ('ES', 'T05 Espanol') ON CONFLICT DO NOTHING;
                INSERT INTO dt.aditivo (idaditivo, descripcion) VALUES (31001, 'UV');
                INSERT INTO dt.aditivo_idioma (idaditivo, ididioma, descripcion) VALUES (31001, 'ES', 'Anti UV');
                INSERT INTO dt.plasticodt (idarticulo, idaditivo, en71, solidezluz, temperatura) VALUES ('7T0501', 31001, true, 7, 280);
                INSERT INTO dt.polimero (idpolimero, descripcion) VALUES (31001, 'PP');
                INSERT INTO dt.polimero_idioma (idpolimero, ididioma, descripcion) VALUES (31001, 'ES', 'Polipropileno');
                INSERT INTO dt.articulo_polimero (idarticulo, idpolimero, solidezintemperiemin, solidezintemperiemax) VALUES ('7T0501', 31001, 3, 5);");
            string nombre;
            // With the third argument false and no stored technical sheet the call throws
            // DocumentoNoDisponibleException, so the sheet is only built from plastic data when
            // that argument is true.
            Assert.ThrowsException<DocumentoNoDisponibleException>(() => api.GenerarReportFichaTecnica("7T0501", "ES", false, out nombre));

            string pdf = Texto(api.GenerarReportFichaTecnica("7T0501", "ES", true, out nombre));

            // This plastic sheet's file name uses an accented Spanish title, not the
            // "TituloInforme" prefix expected for the fiber sheet.
            Assert.AreEqual("FICHA TÉCNICA DE USO_7-T0501_ES.pdf", nombre);
            // Carrier takes the polymer's base description "PP", not its translation.
            StringAssert.Contains(pdf, "Carrier=PP; Codigo=7-T0501; Color=; Descripcion=Azul T05;");
            StringAssert.Contains(pdf, "EN71=True;");
            StringAssert.Contains(pdf, "SolidezLuz=7; Temperatura=280;");
            // The additive is shown by its ES translation ("Anti UV"), not its base description
            // "UV".
            StringAssert.Contains(pdf, "Aditivo1=Anti UV;");
            // In the polymer rows Descripcion is the ES translation and Cantidad1/Cantidad2 are
            // the weathering minimum and maximum, 3 and 5.
            StringAssert.Contains(pdf, "CodigoArticulo=7-T0501; CodigoMaterial=7T0501; Descripcion=Polipropileno; Cantidad1=3; Cantidad2=5");
        }

        [TestMethod]
        public void FichaTecnicaFibra()
        {
            NuevoArticulo("7T0502", "Fibra T05", "F");
            // Here a stored technical sheet exists for plant 7 with carrier PET, and the call
            // below with false is expected not to throw.
            Ejecutar(@"INSERT INTO dt.tipofibra (idtipofibra, descripcion) VALUES (31001, 'Multifilamento');
                INSERT INTO dt.productconditioning (idproductconditioning, descripcion) VALUES (31001, 'Bobina');
                INSERT INTO dt.fibradt (idarticulo, idtipofibra, idproductconditioning, temperaturafusionmaxima) VALUES ('7T0502', 31001, 31001, 260);
                INSERT INTO dt.fichatecnica (idarticulo, idplanta, carrier) VALUES ('7T0502', 7, 'PET');");

            string nombre;
            string pdf = Texto(api.GenerarReportFichaTecnica("7T0502", "EN", false, out nombre));

            // Fiber and plastic technical sheets expect different file-name prefixes.
            Assert.AreEqual("TituloInforme_7-T0502_EN.pdf", nombre);
            StringAssert.Contains(pdf, "Carrier=PET; Codigo=7-T0502; Descripcion=Fibra T05;");
            StringAssert.Contains(pdf, "ProductConditioning=Bobina;");
            // Both values come from dt.fibradt: the melt temperature directly and the fiber type
            // through its lookup table.
            StringAssert.Contains(pdf, "TemperaturaFusionMaxima=260; TipoFibra=Multifilamento");
        }

        [TestMethod]
        public void HojaSeguridadConComponentesNormasAnexosYEscenarios()
        {
            NuevoArticulo("7T0501", "Azul T05");
            // The scenario carries a four-byte document in bytea, referenced by the CAS; the CAS
            // is linked to the article with content 2.5 and classified under norm NT05, and an
            // SVHC with only an Annex 14 description is attached.
            Ejecutar(@"INSERT INTO dt.idioma (ididioma, descripcion) VALUES ('ES', 'T05 Espanol') ON CONFLICT DO NOTHING;
                INSERT INTO dt.plasticodt (idarticulo, metal, metalpesado) VALUES ('7T0501', 'Cromo', true);
                INSERT INTO dt.escenario (codigo) VALUES ('ET05');
                INSERT INTO dt.escenario_idioma (idescenario, ididioma, descripcion, documento)
                    SELECT idescenario, 'ES', 'Uso industrial', '\x89504e47'::bytea FROM dt.escenario WHERE codigo = 'ET05';
                INSERT INTO dt.cas (idcas, descripcion, numeroec, idescenario)
                    SELECT '100-T05-0', 'Oxido de cromo', '215-T05-1', idescenario FROM dt.escenario WHERE codigo = 'ET05';
                INSERT INTO dt.articulo_cas (idarticulo, idcas, contenido) VALUES ('7T0501', '100-T05-0', 2.5);
                INSERT INTO dt.norma (idnorma, descripcion) VALUES ('NT05', 'Reglamento');
                INSERT INTO dt.norma_idioma (idnorma, ididioma, descripcion) VALUES ('NT05', 'ES', 'Reglamento CLP');
                INSERT INTO dt.tipoclasificacion (idtipoclasificacion, descripcion) VALUES (31001, 'Frases H');
                INSERT INTO dt.clasificacion (idcas, idtipoclasificacion, idnorma, descripcion) VALUES ('100-T05-0', 31001, 'NT05', 'H317');
                INSERT INTO dt.svhc (idsvhc, descripcion, descripcionanexo14) VALUES (31001, 'Cromato', 'Cromato de plomo');
                INSERT INTO dt.articulo_svhc (idarticulo, idsvhc) VALUES ('7T0501', 31001);");

            string nombre;
            string pdf = Texto(api.GenerarReportHojaSeguridad("7T0501", "ES", true, out nombre));

            Assert.AreEqual("TituloInforme_7-T0501_ES.pdf", nombre);
            StringAssert.Contains(pdf, "Codigo=7-T0501; Descripcion=Azul T05;");
            // The test expects the article's CAS link to count as a hazardous component.
            StringAssert.Contains(pdf, "ContieneComponentesPeligrosos=True;");
            // The plastic row's metal "Cromo" sets ContieneCromo; no cadmium data is seeded and it
            // reads False.
            StringAssert.Contains(pdf, "ContieneCromo=True; ContieneCadmio=False;");
            // The attached SVHC has only an Annex 14 description, so Annex 14 is True and Annex 17
            // is False.
            StringAssert.Contains(pdf, "ContieneAnexo14=True; ContieneAnexo17=False");
            // A single content value of 2.5 fills both the lower and the upper bound and gives the
            // percentage "2.50 - 2.50"; the component numbering starts at 1.
            StringAssert.Contains(pdf, "CAS=100-T05-0; CodigoArticulo=7T0501; Componente=1; ContenidoInferior=2.5; ContenidoSuperior=2.5; EC=215-T05-1; ContenidoPorcentaje=2.50 - 2.50; Nombre=Oxido de cromo; Norma=NT05; NormaDescripcion=H317; Tipo=Frases H");
            // In this norm row TipoClasificacion shows the numeric id 31001, whereas the component
            // row above shows its description "Frases H".
            StringAssert.Contains(pdf, "CodigoArticulo=7T0501; DescripcionNorma=Reglamento CLP; Norma=NT05; TipoClasificacion=31001");
            StringAssert.Contains(pdf, "CodigoArticulo=7T0501; Descripcion=Cromato de plomo");
            // The report text names a file after "PathEscenario1 = "; the scenario document is
            // written there, and the test compares its bytes to the seeded bytea and then deletes
            // it so no file is left behind.
            string ruta = Regex.Match(pdf, @"PathEscenario1 = (\S+)").Groups[1].Value;
            CollectionAssert.AreEqual(new byte[] { 0x89, 0x50, 0x4e, 0x47 }, File.ReadAllBytes(ruta));
            File.Delete(ruta);
        }

        [TestMethod]
        public void CertificadoDeConformidad()
        {
            NuevoArticulo("7T0501", "Azul T05");
            // The certificate's flags come from this dt.hojaseguridad row; SVHC and Bisfenol are
            // not set and are expected to be False.
            Ejecutar("INSERT INTO dt.hojaseguridad (idarticulo, idplanta, metalpesado, pcb, ftalatos) VALUES ('7T0501', 7, true, true, true)");

            string nombre;
            string pdf = Texto(api.GenerarReportCertificado("7T0501", "EN", false, out nombre));

            // Certificates use the same "TituloInforme" file-name prefix as the safety and fiber
            // sheets.
            Assert.AreEqual("TituloInforme_7-T0501_EN.pdf", nombre);
            StringAssert.Contains(pdf, "Codigo=7-T0501; Descripcion=Azul T05; MetalesPesados=True; PCB=True; SVHC=False; Ftalatos=True; Bisfenol=False");
        }

        [TestMethod]
        public void EspecificacionesDelArticulo()
        {
            NuevoArticulo("7T0501", "Azul T05");
            // The shared.articulo row is needed for specification rows to appear (see the last
            // test); its name "Azul compartido" is not the description printed in the report.
            Ejecutar(@"INSERT INTO shared.articulo (idarticulo, nombre) VALUES ('7T0501', 'Azul compartido');
                INSERT INTO dt.controlcalidad (idarticulo, lote, orden, parametro, especificaciondesde, especificacionhasta)
                VALUES ('7T0501', 'L1', 1, 'Densidad', 1.1, 1.3), ('7T0501', 'L2', 1, 'Densidad', 1.1, 1.3)");

            string nombre;
            string pdf = Texto(api.GenerarReportEspecificaciones("7T0501", out nombre));

            Assert.AreEqual("Specifications_7-T0501.pdf", nombre);
            StringAssert.Contains(pdf, "Codigo=7-T0501; Descripcion=Azul T05");
            // Two lots with the same parameter and range produce exactly one row, so
            // specifications are deduplicated across lots.
            Assert.AreEqual(1, Regex.Matches(pdf, "parametro=Densidad; especificacion=; especificaciondesde=1.1; especificacionhasta=1.3").Count);
        }

        [TestMethod]
        public void KitDocumentadoConSuArticuloInterno()
        {
            // The kit has no plant of its own: plant, components and annexes come from its internal article.
            NuevoArticulo("7T0501", "Azul T05");
            // The kit is inserted straight into dt.articulo with eskit set; its KIT material line
            // on plant "007" names 7T0501 as the internal article, and the SVHC with an Annex 17
            // description is attached only to that internal article.
            Ejecutar(@"INSERT INTO dt.articulo (idarticulo, descripcion, eskit) VALUES ('9T0503', 'Kit T05', true);
                INSERT INTO dt.material (idplanta, idarticulo, tipoformula, secuencia, articulointerno, cantidad) VALUES ('007', '9T0503', 'KIT', 1, '7T0501', 1);
                INSERT INTO dt.hojaseguridad (idarticulo, idplanta) VALUES ('9T0503', 7);
                INSERT INTO dt.svhc (idsvhc, descripcion, descripcionanexo17) VALUES (31001, 'Plomo', 'Plomo, entrada 63');
                INSERT INTO dt.articulo_svhc (idarticulo, idsvhc) VALUES ('7T0501', 31001);");

            string nombre;
            string pdf = Texto(api.GenerarReportHojaSeguridad("9T0503", "ES", false, out nombre));

            // The kit code 9T0503 appears as T0503 in both the file name and the report.
            Assert.AreEqual("TituloInforme_T0503_ES.pdf", nombre);
            StringAssert.Contains(pdf, "Codigo=T0503; Descripcion=Kit T05;");
            // Annex 17 is True although the kit itself has no SVHC, so the flag comes from the
            // internal article's substances.
            StringAssert.Contains(pdf, "ContieneAnexo14=False; ContieneAnexo17=True");
            StringAssert.Contains(pdf, "CodigoArticulo=7T0501; Descripcion=Plomo, entrada 63");
        }

        [TestMethod]
        public void EspecificacionesSinArticuloCompartidoSalenVacias()
        {
            NuevoArticulo("7T0501", "Azul T05");
            // A quality-control row exists, but no shared.articulo row does.
            Ejecutar("INSERT INTO dt.controlcalidad (idarticulo, lote, orden, parametro) VALUES ('7T0501', 'L1', 1, 'Densidad')");

            string nombre;
            string pdf = Texto(api.GenerarReportEspecificaciones("7T0501", out nombre));

            Assert.AreEqual("Specifications_7-T0501.pdf", nombre);
            // The test treats the absence of "Row 1" in the report text as an empty parameter
            // table.
            Assert.IsFalse(pdf.Contains("Row 1"));
        }
    }
}
