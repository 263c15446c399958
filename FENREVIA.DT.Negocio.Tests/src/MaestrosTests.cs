/*
 * Tests the master-data APIs: norms and scenarios with per-language translations, CAS substances
 * with their classifications, SVHC substances, users and roles, and searches over clients,
 * articles, kits and languages. Each test seeds its rows with SQL or through the API, then reads
 * them back with new API instances. A save under an existing key updates the row, so each test's
 * repeated saves end with a single record.
 */
using System.Linq;
using FENREVIA.DT.Negocio.Dominio;
using FENREVIA.DT.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.DT.Negocio.Tests
{
    [TestClass]
    public class MaestrosTests : PruebaBaseDatos
    {
        /// <summary>
        /// ON CONFLICT DO NOTHING lets several tests run this insert even when the ES and EN
        /// languages already exist.
        /// </summary>
        private const string Idiomas = "INSERT INTO dt.idioma (ididioma, descripcion) VALUES ('ES', 'T05 Espanol'), ('EN', 'T05 Ingles') ON CONFLICT DO NOTHING";

        [TestMethod]
        public void NormasConSusTraducciones()
        {
            Ejecutar(Idiomas);
            var api = new NormaAPI();

            api.GuardarNorma(new Norma_Idioma { IdNorma = "NT05", IdIdioma = "EN", Descripcion = "Regulation" });
            api.GuardarNorma(new Norma_Idioma { IdNorma = "NT05", IdIdioma = "ES", Descripcion = "Reglamento" });
            // The third save replaces the EN translation instead of adding another.
            api.GuardarNorma(new Norma_Idioma { IdNorma = "NT05", IdIdioma = "EN", Descripcion = "CLP Regulation" });

            var norma = new NormaAPI().SeleccionarNormas("T05").Single();
            // The norm's own description is "Reglamento", the ES text, not the EN text saved first
            // or last.
            Assert.AreEqual("Reglamento", norma.Descripcion);
            CollectionAssert.AreEquivalent(new[] { "ES Reglamento", "EN CLP Regulation" }, norma.Norma_Idioma.Select(n => n.IdIdioma + " " + n.Descripcion).ToList());
            // Each translation comes with its language loaded, whose descriptions are the seeded
            // "T05" ones.
            Assert.IsTrue(norma.Norma_Idioma.All(n => n.Idioma.Descripcion.StartsWith("T05")));
            var traduccion = new NormaAPI().ObtenerNormaIdioma("NT05", "EN");
            // A single translation is returned with its parent norm and that norm's two
            // translations.
            Assert.AreEqual("CLP Regulation 2", traduccion.Descripcion + " " + traduccion.Norma.Norma_Idioma.Count);
        }

        [TestMethod]
        public void SustanciasCASYSusClasificaciones()
        {
            // Positional inserts rely on the column order of dt.norma and dt.tipoclasificacion.
            Ejecutar(@"INSERT INTO dt.norma VALUES ('NT05', 'CLP'); INSERT INTO dt.tipoclasificacion VALUES (31001, 'Frases H');
                INSERT INTO dt.escenario (codigo) VALUES ('ET05');");
            var api = new CASAPI();

            api.GuardarCAS(new CAS { IdCAS = "100-T05-0", Descripcion = "Ftalocianina", NumeroEC = "205-T05-1" });
            api.GuardarCAS(new CAS { IdCAS = "100-T05-0", Descripcion = "Ftalocianina azul", NumeroEC = "205-T05-1" });
            // A search by a fragment of the EC number finds the substance, showing the updated
            // description and no duplicate.
            Assert.AreEqual("100-T05-0 Ftalocianina azul", string.Join(",", new CASAPI().SeleccionarCAS("205-T05").ToList().Select(c => c.IdCAS + " " + c.Descripcion)));
            Assert.AreEqual("205-T05-1", new CASAPI().ObtenerCAS("100-T05-0").NumeroEC);

            api.GuardarClasificacion(new Clasificacion { IdCAS = "100-T05-0", IdNorma = "NT05", IdTipoClasificacion = 31001, Descripcion = "H317" });
            // The same CAS, norm and classification type updates the existing classification,
            // leaving one row with "H317, H412".
            api.GuardarClasificacion(new Clasificacion { IdCAS = "100-T05-0", IdNorma = "NT05", IdTipoClasificacion = 31001, Descripcion = "H317, H412" });
            var clasificacion = new CASAPI().ObtenerClasificacion("100-T05-0").Single();
            Assert.AreEqual("H317, H412 CLP Frases H", $"{clasificacion.Descripcion} {clasificacion.Norma.Descripcion} {clasificacion.TipoClasificacion.Descripcion}");

            Assert.IsTrue(api.SeleccionarTiposClasificacion().Any(t => t.Descripcion == "Frases H"));
            Assert.IsTrue(api.SeleccionarNormas().Any(n => n.IdNorma == "NT05"));
            Assert.IsTrue(api.SeleccionarEscenarios().Any(e => e.Codigo == "ET05"));

            // Classifications are deleted by their generated id, so the id is taken from the row
            // read back.
            api.EliminarClasificacion(clasificacion.IdClasificacion);
            Assert.AreEqual(0, new CASAPI().ObtenerClasificacion("100-T05-0").Count);
            api.EliminarCAS("100-T05-0");
            Assert.IsNull(new CASAPI().ObtenerCAS("100-T05-0"));
        }

        [TestMethod]
        public void SustanciasSVHC()
        {
            var api = new SVHCAPI();

            api.GuardarSVHC(new SVHC { IdSVHC = 31001, Descripcion = "Plomo T05" });
            // The second save adds the Annex 17 description to the existing SVHC.
            api.GuardarSVHC(new SVHC { IdSVHC = 31001, Descripcion = "Plomo T05", DescripcionAnexo17 = "Entrada 63" });

            // "lomo T05" matches from inside the description, so the search is not a prefix match.
            Assert.AreEqual("Entrada 63", new SVHCAPI().SeleccionarSVHC("lomo T05").Single().DescripcionAnexo17);
            Assert.AreEqual("Plomo T05", new SVHCAPI().ObtenerSVHC(31001).Descripcion);
        }

        [TestMethod]
        public void EscenariosConSuDocumento()
        {
            Ejecutar(Idiomas);
            var api = new EscenarioAPI();

            api.GuardarEscenario(new Escenario_Idioma { IdIdioma = "ES", Descripcion = "Uso industrial", Documento = new byte[] { 1, 2, 3 } }, "ET05");
            // This ES save carries no document, and the stored three bytes are kept, as the length
            // 3 below shows.
            api.GuardarEscenario(new Escenario_Idioma { IdIdioma = "ES", Descripcion = "Uso industrial y profesional" }, "ET05");
            api.GuardarEscenario(new Escenario_Idioma { IdIdioma = "EN", Descripcion = "Industrial use", Documento = new byte[] { 4 } }, "ET05");

            var escenario = new EscenarioAPI().SeleccionarEscenarios("T05").Single();
            CollectionAssert.AreEquivalent(new[] { "T05 Espanol Uso industrial y profesional 3", "T05 Ingles Industrial use 1" },
                escenario.Escenario_Idioma.Select(e => $"{e.Idioma.Descripcion} {e.Descripcion} {e.Documento.Length}").ToList());
            // ObtenerNormaIdioma on EscenarioAPI returns a scenario translation, loaded with its
            // scenario.
            var traduccion = new EscenarioAPI().ObtenerNormaIdioma(escenario.IdEscenario, "ES");
            CollectionAssert.AreEqual(new byte[] { 1, 2, 3 }, traduccion.Documento);
            Assert.AreEqual("ET05", traduccion.Escenario.Codigo);
            Assert.IsTrue(api.SeleccionarIdioma().Any(i => i.IdIdioma == "EN"));
        }

        [TestMethod]
        public void UsuariosYRoles()
        {
            // Ana holds both roles and Luis only the Tecnico role.
            Ejecutar(@"INSERT INTO dt.rol VALUES (31001, 'T05 Tecnico'), (31002, 'T05 Calidad');
                INSERT INTO dt.usuario VALUES (31001, 't05ana', 'Ana'), (31002, 't05luis', 'Luis');
                INSERT INTO dt.usuario_rol VALUES (31001, 31001), (31001, 31002), (31002, 31001);");
            var api = new UsuarioAPI();

            // IsSubsetOf is used because other roles may already exist in the database.
            CollectionAssert.IsSubsetOf(new[] { "T05 Tecnico", "T05 Calidad" }, api.ObtenerRoles());
            CollectionAssert.AreEquivalent(new[] { "T05 Tecnico", "T05 Calidad" }, api.ObtenerRoles("t05ana"));
            CollectionAssert.AreEquivalent(new[] { "t05ana", "t05luis" }, api.ObtenerUsuarios("T05 Tecnico"));
            // An unknown user or role gives empty lists, not null.
            Assert.AreEqual(0, api.ObtenerRoles("t05nadie").Count + api.ObtenerUsuarios("T05 Nadie").Count);
            Assert.IsTrue(api.ExisteRol("T05 Calidad"));
            // "t05 calidad" is not found, so role names are matched case-sensitively.
            Assert.IsFalse(api.ExisteRol("t05 calidad"));
        }

        [TestMethod]
        public void BusquedasDeClientesArticulosEIdiomas()
        {
            NuevoArticulo("7T0501", "Azul intenso");
            NuevoArticulo("7T0502", "Rojo");
            // The KIT material line makes 9T0503 a kit whose internal article is 7T0501; the
            // language insert is appended to the same batch.
            Ejecutar(@"INSERT INTO dt.cliente VALUES ('CT05A', 'Plasticos del Norte'), ('CT05B', 'Fibras del Sur');
                INSERT INTO dt.material (idplanta, idarticulo, tipoformula, secuencia, articulointerno, cantidad) VALUES ('007', '9T0503', 'KIT', 1, '7T0501', 1);
                " + Idiomas);
            var documentos = new DocumentacionTecnicaAPI();
            var articulos = new ArticuloAPI();

            // Clients are found by a lowercase fragment of the description as well as by code.
            CollectionAssert.AreEqual(new[] { "CT05A" }, documentos.SeleccionarClientes("norte").Select(c => c.IdCliente).ToList());
            CollectionAssert.AreEqual(new[] { "CT05A", "CT05B" }, documentos.SeleccionarClientes("CT05").Select(c => c.IdCliente).ToList());
            // The uppercase "INTENSO" matches "Azul intenso", so article search ignores case.
            CollectionAssert.AreEqual(new[] { "7T0501" }, articulos.SeleccionarArticulos("INTENSO").Select(a => a.IdArticulo).ToList());
            CollectionAssert.AreEqual(new[] { "7T0501", "7T0502" }, articulos.SeleccionarArticulos("7T050").Select(a => a.IdArticulo).ToList());
            Assert.IsTrue(articulos.ExisteArticulo("7T0502") && !articulos.ExisteArticulo("7T0599"));
            // An article created by NuevoArticulo belongs to plant 7, returned as a short.
            Assert.AreEqual((short)7, articulos.ObtenerPlantaArticulo("7T0501"));
            Assert.AreEqual("7T0501", articulos.ObtenerArticuloInterno("9T0503"));
            // An article that is not a kit has no internal article and gives null.
            Assert.IsNull(articulos.ObtenerArticuloInterno("7T0501"));
            Assert.IsTrue(documentos.SeleccionarIdiomas().Any(i => i.IdIdioma == "ES"));
        }
    }
}
