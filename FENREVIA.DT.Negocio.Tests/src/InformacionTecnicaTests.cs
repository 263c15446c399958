/*
 * Tests the technical-data APIs: classifying an article by which technical table holds it, saving,
 * reading and deleting fiber and plastic records with their lookup lists, the plastic composition
 * tables and their recalculation, and the proposal built from a plant's technical and safety
 * sheets. After each save, a new API instance reads the data back, so the checks show what was
 * stored rather than what one instance holds in memory. Saving again under an existing key updates
 * the row in every case shown here, never adding a duplicate.
 */
using System.Linq;
using FENREVIA.DT.Negocio.Dominio;
using FENREVIA.DT.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.DT.Negocio.Tests
{
    [TestClass]
    public class InformacionTecnicaTests : PruebaBaseDatos
    {
        [TestMethod]
        public void ClasificarArticulosPorSuInformacionTecnica()
        {
            // Four articles cover the four cases: a plastic row, a fiber row, a fiber-type article
            // with no row and a default-type article with no row.
            NuevoArticulo("7T0501", "Con plastico");
            NuevoArticulo("7T0502", "Con fibra", "F");
            NuevoArticulo("7T0503", "Fibra nueva", "F");
            NuevoArticulo("7T0504", "Plastico nuevo");
            Ejecutar("INSERT INTO dt.plasticodt (idarticulo) VALUES ('7T0501'); INSERT INTO dt.fibradt (idarticulo) VALUES ('7T0502'); INSERT INTO dt.cas (idcas) VALUES ('100-T05-0')");
            var api = new InformacionTecnicaAPI();
            Articulo articulo;

            // When a plastic row exists, the out article comes back with its PlasticoDT loaded.
            Assert.AreEqual(InformacionTecnicaClasificacion.Plastico, api.ClasificarArticulo("7T0501", out articulo));
            Assert.AreEqual("7T0501", articulo.PlasticoDT.IdArticulo);
            Assert.AreEqual(InformacionTecnicaClasificacion.Fibra, api.ClasificarArticulo("7T0502", out articulo));
            // Without a technical row, the article type "F" picks NuevoFibra and the default type
            // picks NuevoPlastico.
            Assert.AreEqual(InformacionTecnicaClasificacion.NuevoFibra, api.ClasificarArticulo("7T0503", out articulo));
            Assert.AreEqual(InformacionTecnicaClasificacion.NuevoPlastico, api.ClasificarArticulo("7T0504", out articulo));
            // An unknown code gives NoExiste and a null out article.
            Assert.AreEqual(InformacionTecnicaClasificacion.NoExiste, api.ClasificarArticulo("7T0599", out articulo));
            Assert.IsNull(articulo);
            Assert.IsTrue(api.ExisteArticulo("7T0504") && !api.ExisteArticulo("7T0599"));
            Assert.IsTrue(api.ExisteCAS("100-T05-0") && !api.ExisteCAS("999-T05-9"));
        }

        [TestMethod]
        public void DatosDeFibraConSusListas()
        {
            NuevoArticulo("7T0502", "Fibra T05", "F");
            // Positional inserts rely on each lookup table's column order being id then
            // description.
            Ejecutar(@"INSERT INTO dt.tipofibra VALUES (31001, 'Multifilamento'); INSERT INTO dt.titulofibra VALUES (31001, 'dtex');
                INSERT INTO dt.puntofusion VALUES (31001, '250-260'); INSERT INTO dt.productconditioning VALUES (31001, 'Bobina');");
            var api = new FibraAPI();

            api.GuardarFibraDT(new FibraDT { IdArticulo = "7T0502", IdTipoFibra = 31001, IdProductConditioning = 31001, TemperaturaFusionMaxima = 260 });
            // The fiber is read back with its article, fiber type and conditioning lookups loaded.
            var fibra = new FibraAPI().ObtenerFibraDT("7T0502");
            Assert.AreEqual("Fibra T05 Multifilamento Bobina 260", $"{fibra.Articulo.Descripcion} {fibra.TipoFibra.Descripcion} {fibra.ProductConditioning.Descripcion} {fibra.TemperaturaFusionMaxima}");
            // The first save sets the modification date.
            Assert.IsNotNull(fibra.FechaModificacion);

            fibra.TemperaturaFusionMaxima = 250;
            new FibraAPI().GuardarFibraDT(fibra);
            // The second save updates the existing row instead of inserting one; the temperature
            // is a short, hence the cast in the comparison.
            Assert.AreEqual((short)250, new FibraAPI().ObtenerFibraDT("7T0502").TemperaturaFusionMaxima);

            Assert.IsTrue(api.SeleccionarTiposFibra().Any(t => t.Descripcion == "Multifilamento"));
            Assert.IsTrue(api.SeleccionarDescripcionesTipoFibra().Any(t => t.Descripcion == "dtex"));
            Assert.IsTrue(api.SeleccionarPuntosFusion().Any(p => p.Descripcion == "250-260"));
            Assert.IsTrue(api.SeleccionarProductConditioning().Any(p => p.Descripcion == "Bobina"));
            Assert.IsTrue(api.ExisteArticulo("7T0502"));

            api.EliminarFibraDT("7T0502");
            // After deletion, reading the fiber returns null rather than throwing.
            Assert.IsNull(new FibraAPI().ObtenerFibraDT("7T0502"));
        }

        [TestMethod]
        public void DatosDePlasticoConSusListas()
        {
            NuevoArticulo("7T0501", "Azul T05");
            Ejecutar("INSERT INTO dt.aditivo VALUES (31001, 'UV'); INSERT INTO dt.tipoplasticodt VALUES (31001, 'Masterbatch T05')");
            var api = new PlasticoAPI();

            api.GuardarPlasticoDT(new PlasticoDT { IdArticulo = "7T0501", IdAditivo = 31001, Color = "Azul", Temperatura = 280 });
            var plastico = new PlasticoAPI().ObtenerPlasticoDT("7T0501");
            Assert.AreEqual("UV Azul 280", $"{plastico.Aditivo.Descripcion} {plastico.Color} {plastico.Temperatura}");
            // The creation date is recorded on the first save and compared after the later saves.
            var creado = plastico.FechaCreacion;
            Assert.IsNotNull(creado);

            plastico.Temperatura = 300;
            new PlasticoAPI().GuardarPlasticoDT(plastico);
            plastico = new PlasticoAPI().ObtenerPlasticoDT("7T0501");
            Assert.AreEqual(300, plastico.Temperatura);
            // Updating a record that carries its creation date keeps that date.
            Assert.AreEqual(creado, plastico.FechaCreacion);
            // Saved again from a record that carries no creation date: the stored one stays.
            new PlasticoAPI().GuardarPlasticoDT(new PlasticoDT { IdArticulo = "7T0501", IdAditivo = 31001, Color = "Rojo", Temperatura = 300 });
            Assert.AreEqual(creado, new PlasticoAPI().ObtenerPlasticoDT("7T0501").FechaCreacion);

            Assert.IsTrue(api.SeleccionarAditivos().Any(a => a.Descripcion == "UV"));
            Assert.IsTrue(api.SeleccionarTipos().Any(t => t.Descripcion == "Masterbatch T05"));
            Assert.IsTrue(api.ExisteArticulo("7T0501"));

            api.EliminarPlasticoDT("7T0501");
            // As with fibers, a deleted plastic record reads back as null.
            Assert.IsNull(new PlasticoAPI().ObtenerPlasticoDT("7T0501"));
        }

        [TestMethod]
        public void ComposicionPolimerosMateriasPrimasYSVHCYSuRecalculo()
        {
            NuevoArticulo("7T0501", "Azul T05");
            // The plastic row must exist before composition and recalculation are exercised.
            Ejecutar(@"INSERT INTO dt.plasticodt (idarticulo) VALUES ('7T0501');
                INSERT INTO dt.polimero (idpolimero, descripcion) VALUES (31001, 'T05 PP'), (31002, 'T05 PE');
                INSERT INTO dt.cas (idcas, descripcion) VALUES ('100-T05-0', 'Ftalocianina'), ('200-T05-0', 'Dioxido de titanio');
                INSERT INTO dt.svhc (idsvhc, descripcion) VALUES (31001, 'T05 Plomo');");
            var api = new PlasticoAPI();

            api.GuardarPolimero(new Articulo_Polimero { IdArticulo = "7T0501", IdPolimero = 31001, SolidezIntemperieMin = 3 });
            // Saving the same article and polymer twice keeps one row, holding the last minimum
            // weathering value 4.
            api.GuardarPolimero(new Articulo_Polimero { IdArticulo = "7T0501", IdPolimero = 31001, SolidezIntemperieMin = 4 });
            var polimero = new PlasticoAPI().ObtenerPolimeros("7T0501").Single();
            Assert.AreEqual("T05 PP 4", polimero.Polimero.Descripcion + " " + polimero.SolidezIntemperieMin);
            // Polymers are listed in description order, so "T05 PE" precedes "T05 PP"; the prefix
            // filter ignores other polymers in the database.
            CollectionAssert.AreEqual(new[] { "T05 PE", "T05 PP" }, api.SeleccionarPolimeros().Select(p => p.Descripcion).Where(d => d.StartsWith("T05")).ToList());
            api.EliminarPolimero("7T0501", 31001);
            Assert.AreEqual(0, new PlasticoAPI().ObtenerPolimeros("7T0501").Count);

            api.GuardarMateriaPrima(new Articulo_CAS { IdArticulo = "7T0501", IdCAS = "100-T05-0", Contenido = 10 });
            api.GuardarMateriaPrima(new Articulo_CAS { IdArticulo = "7T0501", IdCAS = "200-T05-0", Contenido = 60 });
            // Of the two raw materials, only 200-T05-0 (content 60) remains after this deletion.
            api.EliminarMateriaPrima("7T0501", "100-T05-0");
            var materia = new PlasticoAPI().ObtenerMateriasPrimas("7T0501").Single();
            Assert.AreEqual("200-T05-0 60", materia.IdCAS + " " + materia.Contenido);

            api.GuardarSVHC(new Articulo_SVHC { IdArticulo = "7T0501", IdSVHC = 31001 });
            Assert.AreEqual("T05 Plomo", new PlasticoAPI().ObtenerSVHC("7T0501").Single().SVHC.Descripcion);
            Assert.IsTrue(api.SeleccionarSVHC().Any(s => s.Descripcion == "T05 Plomo"));

            // After recalculation the plastic row's SVHC flag is True because an SVHC is linked,
            // and its CAS and name come from 200-T05-0, the only remaining raw material.
            api.ActualizarCalculo("7T0501");
            var plastico = new PlasticoAPI().ObtenerPlasticoDT("7T0501");
            Assert.AreEqual("True 200-T05-0 Dioxido de titanio", $"{plastico.SVHC} {plastico.IdCAS} {plastico.Nombre}");

            api.EliminarSVHC("7T0501", 31001);
            // Removing the SVHC link leaves the article with none.
            Assert.AreEqual(0, new PlasticoAPI().ObtenerSVHC("7T0501").Count);
        }

        [TestMethod]
        public void PropuestaCalculadaDesdeFichaYHojaDeSuPlanta()
        {
            NuevoArticulo("7T0501", "Azul T05");
            NuevoArticulo("7T0502", "Sin fichas T05");
            // Plant 7 and plant 8 hold different colours; the proposal expects "Azul", which
            // matches plant 7, the plant MaestrosTests expects for an article made by
            // NuevoArticulo.
            Ejecutar(@"INSERT INTO dt.fichatecnica (idarticulo, idplanta, color, en71, solidezluz, temperatura, idaditivo1) VALUES ('7T0501', 7, 'Azul', true, 7, 280, NULL);
                INSERT INTO dt.fichatecnica (idarticulo, idplanta, color) VALUES ('7T0501', 8, 'Rojo');
                INSERT INTO dt.hojaseguridad (idarticulo, idplanta, dialirides, toxicidadpigmento) VALUES ('7T0501', 7, true, 2);");
            var api = new PlasticoAPI();

            var propuesta = api.ObtenerInformacionTecnicaCalculada("7T0501");

            // Colour, EN71, light fastness and temperature come from the plant 7 technical sheet;
            // Dialirides and Toxicidad come from its safety sheet.
            Assert.AreEqual("7T0501 Azul True 7 280 True 2", $"{propuesta.IdArticulo} {propuesta.Color} {propuesta.EN71} {propuesta.SolidezLuz} {propuesta.Temperatura} {propuesta.Dialirides} {propuesta.Toxicidad}");
            // An article with no technical or safety sheet gives null instead of an empty
            // proposal.
            Assert.IsNull(api.ObtenerInformacionTecnicaCalculada("7T0502"));
        }
    }
}
