/*
 * Tests the pricing parametrization of business 32401 through CalculoAPI against the database: the
 * calculation header, its criteria, cost bands, applications with processes and compatibilities,
 * the master lists and the value grids per criterion. NuevoCalculo seeds the business and creates
 * its calculation, so a test using it must not insert the business itself.
 * AplicacionesConProcesosYCompatibles seeds the business directly and fetches the calculation
 * later. Grids come back as DatosCriterioBase: a DataTable of cells plus a Columnas map. Celda
 * picks one cell by its row key and kg tier.
 */
using System;
using System.Data;
using System.Linq;
using FENREVIA.Ofertas.Negocio.API;
using FENREVIA.Ofertas.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Ofertas.Negocio.Tests
{
    /// <summary>
    /// The pricing configuration of a business through CalculoAPI: business 32401 'T16', its calculation,
    /// criteria, cost bands, applications and value grids.
    /// </summary>
    [TestClass]
    public class ParametrizacionBaseDatosTests : PruebaBaseDatos
    {
        private const short Negocio = 32401;
        private readonly CalculoAPI api = new CalculoAPI();

        private Calculo NuevoCalculo()
        {
            Ejecutar("INSERT INTO ofertas.negocio VALUES (@p0, 'T16', false)", Negocio);
            // An id of 0 asks for the business's calculation to be created when none exists.
            return api.ObtenerCalculoCrearSiNoExiste(0, Negocio);
        }

        private short NuevaAplicacion(string descripcion, params string[] procesos)
        {
            var aplicacion = new Aplicacion { IdNegocio = Negocio, Descripcion = descripcion };
            foreach (var p in procesos) aplicacion.Procesos.Add(new Aplicacion_Proceso { IdProceso = p });
            api.InsertarAplicacion(aplicacion);
            // IdAplicacion is read after InsertarAplicacion has filled it in on the same object.
            return aplicacion.IdAplicacion;
        }

        private static DataRow Celda(DatosCriterioBase rejilla, string fila, object idFila, short escalado)
        {
            // Single throws unless exactly one row matches the row key and tier. The cast expects
            // IdEscaladoKg to hold a short.
            return rejilla.Valores.Rows.Cast<DataRow>().Single(r => r[fila].Equals(idFila) && (short)r["IdEscaladoKg"] == escalado);
        }

        [TestMethod]
        public void CabeceraDelCalculo()
        {
            var calculo = NuevoCalculo();

            Assert.IsTrue(calculo.IdCalculo > 0);
            Assert.AreEqual(Environment.UserName, calculo.UsuarioCreacion);
            // Passing the existing id returns the same calculation rather than a new one. A
            // business without a calculation gives null.
            Assert.AreEqual(calculo.IdCalculo, api.ObtenerCalculoCrearSiNoExiste(calculo.IdCalculo, Negocio).IdCalculo);
            Assert.AreEqual(calculo.IdCalculo, api.ObtenerCalculo(Negocio).IdCalculo);
            Assert.IsNull(api.ObtenerCalculo(Negocio + 1));

            api.ActualizarKgBase(calculo, 100);
            Assert.AreEqual((short)100, api.ObtenerKgBase(calculo.IdCalculo));

            calculo.Comision = 5m;
            calculo.DescuentoDistribuidor = 10m;
            // Commission and distributor discount read back through their criterion methods. The
            // kg base of 100 survives ModificarCalculo.
            api.ModificarCalculo(calculo);
            Assert.AreEqual(5m, api.ObtenerValoresCriterioComisionista(calculo.IdCalculo));
            Assert.AreEqual(10m, api.ObtenerValoresCriterioDistribuidor(calculo.IdCalculo));
            Assert.AreEqual((short)100, api.ObtenerKgBase(calculo.IdCalculo));

            var parametrizacion = api.ObtenerParametrizaciones(Negocio).Single();
            Assert.AreEqual(calculo.IdCalculo, parametrizacion.IdCalculo);
            Assert.AreEqual("T16", parametrizacion.Negocio);
            // With a business, the list holds just its calculation. With null, it holds all
            // calculations, this one included.
            Assert.IsTrue(api.ObtenerParametrizaciones(null).Any(p => p.IdCalculo == calculo.IdCalculo));
        }

        [TestMethod]
        public void CriteriosDelCalculo()
        {
            // Criteria 1 to 6 are made to exist. ON CONFLICT keeps any that already do.
            Ejecutar("INSERT INTO ofertas.criterio SELECT c, 'T16' FROM generate_series(1, 6) c ON CONFLICT DO NOTHING");
            var id = NuevoCalculo().IdCalculo;
            Func<short[]> pendientes = () => api.ObtenerCriteriosPendientes(id).Select(c => c.IdCriterio).Where(c => c <= 6).OrderBy(c => c).ToArray();

            // Ids above 6 are dropped from the check. Criterion 1 is never listed as pending here,
            // nor counted among the calculation's criteria.
            CollectionAssert.AreEqual(new short[] { 2, 3, 4, 5, 6 }, pendientes());

            api.InsertarCriterio(id, 4);
            api.InsertarCriterio(id, 2);
            // Criteria read back sorted by id, although 4 was added before 2.
            CollectionAssert.AreEqual(new short[] { 2, 4 }, api.ObtenerCriterios(id).Select(c => c.IdCriterio).ToArray());
            CollectionAssert.AreEqual(new short[] { 3, 5, 6 }, pendientes());
            Assert.IsTrue(api.UsaCriterio(Negocio, 4));
            Assert.IsFalse(api.UsaCriterio(Negocio, 5));
            Assert.AreEqual(2, api.ObtenerCalculo(Negocio).Criterios.Count);

            api.EliminarCriterio(id, 4);
            // Removing criterion 5, which was never added, raises no error.
            api.EliminarCriterio(id, 5);
            CollectionAssert.AreEqual(new short[] { 2 }, api.ObtenerCriterios(id).Select(c => c.IdCriterio).ToArray());
            Assert.IsFalse(api.UsaCriterio(Negocio, 4));
        }

        [TestMethod]
        public void TramosDeCosteConSusValores()
        {
            var id = NuevoCalculo().IdCalculo;
            var aplicacion = NuevaAplicacion("Tubo");
            api.InsertarEscaladoCoste(new Calculo_EscaladoCoste { IdCalculo = id, ValorDesde = 5m });
            // The bands are inserted out of order and read back sorted by ValorDesde. The band
            // from 5 has no upper bound, so its ValorHasta is null.
            api.InsertarEscaladoCoste(new Calculo_EscaladoCoste { IdCalculo = id, ValorDesde = 0m, ValorHasta = 5m });

            var tramos = api.ObtenerEscaladosCoste(id);
            CollectionAssert.AreEqual(new[] { 0m, 5m }, tramos.Select(t => t.ValorDesde).ToArray());
            Assert.AreEqual(Environment.UserName, tramos[1].UsuarioModificacion);
            Assert.IsNull(tramos[1].ValorHasta);

            tramos[1].ValorHasta = 10m;
            api.ModificarEscaladoCoste(tramos[1]);
            Assert.AreEqual(10m, api.ObtenerEscaladosCoste(id)[1].ValorHasta);

            // Each band gets a base value of ValorDesde + 1, that is 1 and 6. The arguments after
            // the band are application, kg tier, price type, value type and value.
            foreach (var t in tramos) api.ActualizarValorCriterioBase(id, t.IdCalculo_EscaladoCoste, aplicacion, 25, 1, 2, t.ValorDesde + 1);
            api.EliminarEscaladoCoste(tramos[0].IdCalculo_EscaladoCoste);
            api.EliminarEscaladoCoste(-1);

            Assert.AreEqual(tramos[1].IdCalculo_EscaladoCoste, api.ObtenerEscaladosCoste(id).Single().IdCalculo_EscaladoCoste);
            // Deleting the band from 0 also removes its value, leaving only 6. Deleting the
            // unknown band -1 raises no error.
            Assert.AreEqual(6m, api.ObtenerValoresCriterioBase(id).Single().Valor);
        }

        [TestMethod]
        public void AplicacionesConProcesosYCompatibles()
        {
            Ejecutar("INSERT INTO ofertas.negocio VALUES (@p0, 'T16', false); INSERT INTO ofertas.proceso VALUES ('T16E', 'Extrusión'), ('T16I', 'Inyección'), ('T16S', 'Soplado')", Negocio);
            var tubo = NuevaAplicacion("Tubo", "T16E");
            var film = NuevaAplicacion("Film", "T16I");
            Func<string[]> disponibles = () => api.ObtenerProcesosDisponibles(Negocio).Where(p => p.StartsWith("T16")).ToArray();
            // Only processes not run by any application are available: T16E and T16I are taken, so
            // T16S is left.
            CollectionAssert.AreEqual(new[] { "T16S" }, disponibles());

            var cambio = new Aplicacion { IdAplicacion = tubo, IdNegocio = Negocio, Descripcion = "Tubo liso", EsArticuloPulverizado = true };
            cambio.Procesos.Add(new Aplicacion_Proceso { IdAplicacion = tubo, IdProceso = "T16S" });
            cambio.AplicacionCompatibles.Add(new Aplicacion_AplicacionCompatible { IdAplicacion = tubo, IdAplicacionCompatible = film });
            // The modified application's processes and compatibilities replace the old ones, which
            // frees T16E.
            api.ModificarAplicacion(cambio);

            var leida = api.ObtenerAplicacion(tubo);
            Assert.AreEqual("Tubo liso", leida.Descripcion);
            Assert.IsTrue(leida.EsArticuloPulverizado);
            Assert.AreEqual("T16S", leida.Procesos.Single().IdProceso);
            Assert.AreEqual("Film", leida.AplicacionCompatibles.Single().AplicacionCompatible.Descripcion);
            CollectionAssert.AreEqual(new[] { "T16E" }, disponibles());

            // The applications a process can be offered for: the one running it, then its compatible ones.
            var ofertas = new OfertaAPI();
            // For T16S the result is tubo, which runs it, then film as its compatible.
            // Compatibility points one way only, so T16I yields film alone. T16E, no longer run by
            // anything, yields none.
            CollectionAssert.AreEqual(new[] { tubo, film }, ofertas.ObtenerAplicacionesCompatibles(Negocio, "T16S").Select(a => a.IdAplicacion).ToArray());
            CollectionAssert.AreEqual(new[] { film }, ofertas.ObtenerAplicacionesCompatibles(Negocio, "T16I").Select(a => a.IdAplicacion).ToArray());
            Assert.AreEqual(0, ofertas.ObtenerAplicacionesCompatibles(Negocio, "T16E").Count);

            var calculo = api.ObtenerCalculoCrearSiNoExiste(0, Negocio).IdCalculo;
            api.InsertarEscaladoCoste(new Calculo_EscaladoCoste { IdCalculo = calculo, ValorDesde = 0m });
            api.ActualizarValorCriterioBase(calculo, api.ObtenerEscaladosCoste(calculo)[0].IdCalculo_EscaladoCoste, film, 25, 1, 2, 1m);
            // film has a base value and is tubo's compatible. Deleting it removes both, as the
            // checks below show.
            api.EliminarAplicacion(film);

            var quedan = api.ObtenerAplicaciones(Negocio);
            Assert.AreEqual(tubo, quedan.Single().IdAplicacion);
            Assert.AreEqual(0, quedan[0].AplicacionCompatibles.Count);
            Assert.AreEqual(0, api.ObtenerValoresCriterioBase(calculo).Count);
        }

        [TestMethod]
        public void ListasMaestrasYRejillasDeValores()
        {
            // The fourth escaladokg column is k < 25, which is true only for 10. Tier 10 is the
            // one that ObtenerEscaladosKg leaves out.
            Ejecutar(@"INSERT INTO ofertas.escaladokg SELECT k, 'T16', k, k < 25 FROM unnest(ARRAY[10, 25, 50, 100]::smallint[]) k ON CONFLICT DO NOTHING;
                       INSERT INTO ofertas.tipoprecio SELECT t, 'T16' FROM generate_series(1, 2) t ON CONFLICT DO NOTHING;
                       INSERT INTO ofertas.tipovalor SELECT t, 'T16' FROM generate_series(1, 3) t ON CONFLICT DO NOTHING;
                       INSERT INTO ofertas.area VALUES ('T16S', 'T16 Sur'), ('T16N', 'T16 Norte');
                       INSERT INTO ofertas.polimero VALUES (32401, 'T16 PP');");
            var calculo = NuevoCalculo().IdCalculo;
            var tubo = NuevaAplicacion("Tubo");
            var film = NuevaAplicacion("Film");
            api.InsertarEscaladoCoste(new Calculo_EscaladoCoste { IdCalculo = calculo, ValorDesde = 0m });
            var tramo = api.ObtenerEscaladosCoste(calculo)[0].IdCalculo_EscaladoCoste;

            CollectionAssert.AreEqual(new[] { "T16N", "T16S" }, api.ObtenerAreas().Where(a => a.IdArea.StartsWith("T16")).Select(a => a.IdArea).ToArray());
            Assert.AreEqual("T16 PP", api.ObtenerPolimeros().Single(p => p.IdPolimero == 32401).Descripcion);
            CollectionAssert.IsSubsetOf(new short[] { 25, 50, 100 }, api.ObtenerEscaladosKg().Select(e => e.IdEscaladoKg).ToArray());
            Assert.IsFalse(api.ObtenerEscaladosKg().Any(e => e.IdEscaladoKg == 10));

            // Base: a cell written, written again with another value type (replaced), another one cleared with null.
            api.ActualizarValorCriterioBase(calculo, tramo, tubo, 50, 2, 2, 1.5m);
            // Writing the same cell with value type 3 replaces the earlier value instead of adding
            // a second one.
            api.ActualizarValorCriterioBase(calculo, tramo, tubo, 50, 2, 3, 20m);
            api.ActualizarValorCriterioBase(calculo, tramo, tubo, 25, 2, 2, 1m);
            // A null value clears the cell. It then shows as DBNull in the grid and is not counted
            // among the stored values, leaving one.
            api.ActualizarValorCriterioBase(calculo, tramo, tubo, 25, 2, 2, null);
            // With the application and tier left null, rows are applications and columns are kg
            // tiers, for price type 2 in this band.
            var baseKg = api.ObtenerValoresCriterioBase(calculo, Negocio, tramo, null, null, 2);
            Assert.AreEqual(20m, Celda(baseKg, "IdAplicacion", tubo, 50)["Valor"]);
            Assert.AreEqual((short)3, Celda(baseKg, "IdAplicacion", tubo, 50)["IdTipoValor"]);
            Assert.AreEqual(DBNull.Value, Celda(baseKg, "IdAplicacion", tubo, 25)["Valor"]);
            Assert.IsTrue(baseKg.Columnas.ContainsKey(50) && !baseKg.Columnas.ContainsKey(10));
            Assert.AreEqual(1, api.ObtenerValoresCriterioBase(calculo).Count);
            // Fixing application and tier turns the columns into application names, with a single
            // cell.
            var porAplicacion = api.ObtenerValoresCriterioBase(calculo, Negocio, null, tubo, 50, 2);
            CollectionAssert.AreEqual(new[] { "Tubo" }, porAplicacion.Columnas.Values.ToArray());
            Assert.AreEqual(20m, porAplicacion.Valores.Rows.Cast<DataRow>().Single()["Valor"]);

            // Kg adjustment per application; its tiers and price types join the base ones once criterion 4 is used.
            api.ActualizarValorCriterioAjusteKg(calculo, tubo, 100, 1, 3, 10m);
            var ajuste = api.ObtenerValoresCriterioAjusteKg(calculo, Negocio, 1);
            Assert.AreEqual(10m, Celda(ajuste, "IdAplicacion", tubo, 100)["Valor"]);
            // Both applications appear in the price-type-1 grid, sorted by name, although only
            // tubo has a value.
            CollectionAssert.AreEqual(new[] { "Film", "Tubo" }, ajuste.Columnas.Values.ToArray());
            // The same pair in a cell of another application comes once.
            api.ActualizarValorCriterioBase(calculo, tramo, film, 50, 2, 2, 1m);
            Func<string[]> pares = () => api.ObtenerValoresCriterioBaseAjusteKg(calculo).Select(p => p.IdTipoPrecio + "/" + p.IdEscaladoKg).ToArray();
            // Tubo and film both have price type 2 at 50 kg, and the pair is listed once. The
            // kg-adjustment pair 1/100 is absent until criterion 4 is added.
            CollectionAssert.AreEqual(new[] { "2/50" }, pares());
            api.InsertarCriterio(calculo, 4);
            CollectionAssert.AreEquivalent(new[] { "2/50", "1/100" }, pares());

            // Sales area and competing polymer, by kg tier.
            api.ActualizarValorCriterioZona(calculo, "T16N", 25, 1, 2, 0.3m);
            var zona = api.ObtenerValoresCriterioZona(calculo, null, 1);
            Assert.AreEqual(0.3m, Celda(zona, "IdArea", "T16N", 25)["Valor"]);
            // An area without a value still has a row, with DBNull. Filtering on tier 25 keeps
            // only that column.
            Assert.AreEqual(DBNull.Value, Celda(zona, "IdArea", "T16S", 25)["Valor"]);
            CollectionAssert.AreEqual(new short[] { 25 }, api.ObtenerValoresCriterioZona(calculo, 25, 1).Columnas.Keys.ToArray());

            api.ActualizarValorCriterioPolimero(calculo, 32401, 50, 2, 3, 4m);
            // The second write replaces 4 with 5 in the same cell.
            api.ActualizarValorCriterioPolimero(calculo, 32401, 50, 2, 3, 5m);
            var polimero = api.ObtenerValoresCriterioPolimero(calculo, 50, 2);
            // The polymer row key is compared as a short, so the id is cast to match.
            Assert.AreEqual(5m, Celda(polimero, "IdPolimero", (short)32401, 50)["Valor"]);
            CollectionAssert.AreEqual(new short[] { 50 }, polimero.Columnas.Keys.ToArray());
        }
    }
}
