/*
 * Checks how PermisosAPI merges a user's roles and own permission row into access flags, plant,
 * assistant and policy lists, and a language. It also checks the plant, assistant, user and
 * application lookups that read the same tables. Permisos inserts one fixture for every test after
 * the base cleanup; all ids are 31001 or above, except the language roles 2 and 3.
 */
using System;
using System.Linq;
using FENREVIA.Shared.Negocio.API;
using FENREVIA.Shared.Negocio.Modelo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace FENREVIA.Shared.Negocio.Tests
{
    [TestClass]
    public class PermisosBaseDatosTests : PruebaBaseDatos
    {
        private readonly PermisosAPI api = new PermisosAPI();

        /// <summary>
        /// t10admin: an administrator role. t10user: two roles (VA in both, cost in one) and its own plant and assistant.
        /// t10sinroles: nothing. t10ingles: roles 2 (and 31002); t10frances: role 3; t10ambos: roles 2 and 3; t10solo: only its own permission row.
        /// </summary>
        [TestInitialize]
        public void Permisos()
        {
            // Roles 2 and 3 may already exist, so ON CONFLICT keeps the existing rows. Role 31001
            // is the only role with true as its third value.
            Ejecutar(@"
                INSERT INTO shared.planta VALUES (31001, 'T10P1', NULL, NULL, 31001, NULL), (31002, 'T10P2', NULL, NULL, 31002, NULL), (31003, 'T10P3', NULL, NULL, 31003, NULL);
                INSERT INTO shared.almacen VALUES (31001, 'T10W1', 31001, NULL, false, true), (31002, 'T10W2', 31002, NULL, false, true), (31003, 'T10W3', 31003, NULL, false, true);
                INSERT INTO shared.asistente VALUES ('T10A1', 'Ana'), ('T10A2', 'Luis'), ('T10A3', 'Eva');
                INSERT INTO shared.rol VALUES (31001, 'Admin', true), (31002, 'Ventas', false), (31003, 'Planta', false), (2, 'T10', false), (3, 'T10', false) ON CONFLICT DO NOTHING;
                INSERT INTO shared.rolpermiso VALUES (31002, true, true), (31003, true, false);
                INSERT INTO shared.rolpermiso_planta VALUES (31002, 31001), (31003, 31002), (31003, 31001);
                INSERT INTO shared.rolpermiso_asistente VALUES (31002, 'T10A1');
                INSERT INTO shared.politicaseguridad VALUES (31001, 'T10Pol1'), (31002, 'T10Pol2');
                INSERT INTO shared.rol_politicaseguridad VALUES (31002, 31001), (31001, 31002);
                INSERT INTO shared.usuario VALUES (31001, 't10admin', 'Admin'), (31002, 't10user', 'Usuario Diez'), (31003, 't10sinroles', NULL),
                                                  (31004, 't10ingles', NULL), (31005, 't10ambos', NULL), (31006, 't10solo', NULL), (31007, 't10frances', NULL);
                INSERT INTO shared.usuario_rol VALUES (31001, 31001), (31002, 31002), (31002, 31003), (31004, 2), (31004, 31002), (31005, 2), (31005, 3), (31007, 3);
                INSERT INTO shared.usuariopermiso VALUES (31002, true, true), (31006, false, true);
                INSERT INTO shared.usuariopermiso_planta VALUES (31002, 31003), (31006, 31003);
                INSERT INTO shared.usuariopermiso_asistente VALUES (31002, 'T10A2');
                INSERT INTO shared.usuarioadextension VALUES (31002, 'Usuario Diez', 'diez@localhost')");
        }

        [TestMethod]
        public void PermisosDeUsuario()
        {
            var permisos = api.ObtenerPermisosAccesoUsuario("t10user");

            Assert.IsTrue(permisos.TieneAcceso);
            Assert.IsFalse(permisos.EsAdministrador);
            Assert.IsTrue(permisos.TieneAccesoVA);
            // Cost is denied because role 31003 lacks it, even though role 31002 and the user's
            // own row grant it.
            Assert.IsFalse(permisos.TieneAccesoCoste);
            // The plants are the union of role 31002's T10P1, role 31003's T10P1 and T10P2, and
            // the user's own T10P3.
            CollectionAssert.AreEquivalent(new[] { "T10P1", "T10P2", "T10P3" }, permisos.PlantasAcceso);
            // Role 31002 gives T10A1, and the user's own row adds T10A2.
            CollectionAssert.AreEquivalent(new[] { "T10A1", "T10A2" }, permisos.AsistentesAcceso);
            // T10Pol2 belongs to the administrator role only, so just T10Pol1 arrives through role
            // 31002.
            CollectionAssert.AreEqual(new[] { "T10Pol1" }, permisos.PoliticasAcceso);
            // Having no language role leaves the default ES.
            Assert.AreEqual("ES", permisos.Idioma);
        }

        [TestMethod]
        public void ReglasDeLaCalculadora()
        {
            var admin = api.ObtenerPermisosAccesoUsuario("t10admin");
            Assert.IsTrue(admin.EsAdministrador && admin.TieneAcceso && admin.TieneAccesoPolitica("cualquiera"));
            // An administrator gets an empty plant list rather than a list of every plant, and
            // passes any policy name.
            Assert.AreEqual(0, admin.PlantasAcceso.Count);

            var sinRoles = api.ObtenerPermisosAccesoUsuario("t10sinroles");
            Assert.IsFalse(sinRoles.TieneAcceso || sinRoles.EsAdministrador || sinRoles.TieneAccesoVA);
            // An unknown login gets no access instead of an exception.
            Assert.IsFalse(api.ObtenerPermisosAccesoUsuario("t10nadie").TieneAcceso);

            // Without roles the user's own row decides; role 2 (English) without role 3 (French) reads English.
            var solo = api.ObtenerPermisosAccesoUsuario("t10solo");
            // t10solo's own row (VA false, cost true, plant T10P3) is used as it stands.
            Assert.IsTrue(solo.TieneAcceso && !solo.TieneAccesoVA && solo.TieneAccesoCoste);
            CollectionAssert.AreEqual(new[] { "T10P3" }, solo.PlantasAcceso);
            var ingles = api.ObtenerPermisosAccesoUsuario("t10ingles");
            Assert.AreEqual("EN", ingles.Idioma);
            Assert.IsFalse(ingles.TieneAccesoVA, "role 2 has no permission row");
            // With both roles 2 and 3 the language stays ES, as it does with role 3 alone.
            Assert.AreEqual("ES", api.ObtenerPermisosAccesoUsuario("t10ambos").Idioma);
            Assert.AreEqual("ES", api.ObtenerPermisosAccesoUsuario("t10frances").Idioma);
        }

        [TestMethod]
        public void AccesoAPoliticas()
        {
            Assert.IsTrue(api.TieneAccesoPolitica("t10user", "T10Pol1"));
            Assert.IsFalse(api.TieneAccesoPolitica("t10user", "T10Pol2"));
            // The administrator passes even for a policy that does not exist.
            Assert.IsTrue(api.TieneAccesoPolitica("t10admin", "T10Pol9"));
            Assert.IsFalse(api.TieneAccesoPolitica("t10sinroles", "T10Pol1"));
            Assert.IsFalse(api.TieneAccesoPolitica("t10nadie", "T10Pol1"));
        }

        [TestMethod]
        public void PlantasYAsistentesPorPermiso()
        {
            // Plants and assistants come back sorted by code and follow the same union as in
            // PermisosDeUsuario.
            CollectionAssert.AreEqual(new[] { "T10P1", "T10P2", "T10P3" }, new PlantaAPI().SeleccionarPlantas("t10user").Select(p => p.CodigoPlanta).ToList());
            CollectionAssert.AreEqual(new[] { "T10A1", "T10A2" }, new AsistenteAPI().SeleccionarAsistentes("t10user").Select(a => a.IdAsistente).ToList());
            // A user without roles sees no plants.
            Assert.AreEqual(0, new PlantaAPI().SeleccionarPlantas("t10sinroles").Count);

            var todas = new PlantaAPI().SeleccionarPlantas("t10admin").Select(p => p.CodigoPlanta).ToList();
            CollectionAssert.IsSubsetOf(new[] { "T10P1", "T10P2", "T10P3" }, todas);
            CollectionAssert.IsSubsetOf(new[] { "T10A1", "T10A2", "T10A3" }, new AsistenteAPI().SeleccionarAsistentes("t10admin").Select(a => a.IdAsistente).ToList());
            // The overloads without a login return every plant and warehouse.
            CollectionAssert.IsSubsetOf(new[] { "T10P1", "T10P2", "T10P3" }, new PlantaAPI().SeleccionarPlantas().Select(p => p.CodigoPlanta).ToList());
            CollectionAssert.IsSubsetOf(new[] { "T10W1", "T10W2", "T10W3" }, new PlantaAPI().SeleccionarAlmacenes().Select(a => a.CodigoAlmacen).ToList());
        }

        [TestMethod]
        public void UsuarioYNombre()
        {
            var usuario = new UsuarioSharedAPI().ObtenerUsuario("t10user");
            Assert.AreEqual("Usuario Diez", usuario.Nombre);
            Assert.AreEqual("diez@localhost", usuario.Email);
            // The email comes from usuarioadextension, so a user without a row there gets null.
            Assert.IsNull(new UsuarioSharedAPI().ObtenerUsuario("t10admin").Email);
            Assert.IsNull(new UsuarioSharedAPI().ObtenerUsuario("t10nadie"));

            var aplicacion = new AplicacionSharedAPI(new FENREVIASharedEntities());
            // Without a shared.usuario row for the Windows login, the name falls back to the login
            // itself.
            Assert.AreEqual(Environment.UserName, aplicacion.ObtenerNombreUsuario());
            // Id 31009 lies in the range the cleanup deletes.
            Ejecutar("INSERT INTO shared.usuario VALUES (31009, @p0, 'T10 Usuario del sistema')", Environment.UserName);
            Assert.AreEqual("T10 Usuario del sistema", aplicacion.ObtenerNombreUsuario());
        }

        [TestMethod]
        public void NombreDelEntorno()
        {
            using (var contexto = new FENREVIASharedEntities())
            {
                // Only the prefix is asserted; the text after it is left open.
                StringAssert.StartsWith(new AplicacionSharedAPI(contexto).ObtenerEntornoAplicacion(), "fenrevia (");
            }
        }
    }
}
