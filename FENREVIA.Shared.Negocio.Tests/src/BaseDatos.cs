/*
 * Gives database tests a common base. MSTest runs Preparar before and Limpiar after each test of
 * every derived class, and both run the same delete script. Derived classes insert their rows
 * through Ejecutar, which opens a new PostgreSQL connection for each call.
 */
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Npgsql;

namespace FENREVIA.Shared.Negocio.Tests
{
    /// <summary>
    /// Tests that put their own rows into the shared database (sql/shared.sql, loaded by .ci/run). Their rows use ids from
    /// 31001 and codes holding "T10", and are removed before and after each test.
    /// </summary>
    public abstract class PruebaBaseDatos
    {
        /// <summary>
        /// Rows linking users to roles, permissions and extensions are deleted before the users and
        /// roles they name. Article codes match '_T10%', so any single leading character is
        /// allowed, such as the 6 in 6T10A1. Roles 2 and 3 are removed only when their description
        /// is 'T10'.
        /// </summary>
        private const string Limpieza = @"
            DELETE FROM shared.mensajeemail WHERE subject LIKE 'T10%';
            DELETE FROM shared.usuario_rol WHERE idusuario >= 31001 OR idrol >= 31001;
            DELETE FROM shared.usuarioadextension WHERE idusuario >= 31001;
            DELETE FROM shared.usuariopermiso WHERE idusuario >= 31001;
            DELETE FROM shared.usuario WHERE idusuario >= 31001;
            DELETE FROM shared.rolpermiso WHERE idrol >= 31001;
            DELETE FROM shared.rol WHERE idrol >= 31001 OR descripcion = 'T10';
            DELETE FROM shared.politicaseguridad WHERE idpoliticaseguridad >= 31001;
            DELETE FROM shared.asistente WHERE idasistente LIKE 'T10%';
            DELETE FROM shared.planta WHERE idplanta >= 31001;
            DELETE FROM shared.almacen WHERE idalmacen >= 31001;
            DELETE FROM shared.articulo WHERE idarticulo LIKE '_T10%';
            DELETE FROM shared.articulo_kit WHERE articulo LIKE '_T10%';
            DELETE FROM shared.cliente WHERE idcliente LIKE '%T10%';
            DELETE FROM shared.maquina WHERE idmaquina LIKE 'T10%';
            DELETE FROM shared.moneda WHERE divisa LIKE 'QQ%';
            DELETE FROM m3.articulo WHERE idarticulo LIKE '_T10%';
            DELETE FROM m3.lote WHERE idarticulo LIKE '_T10%';
            DELETE FROM m3.coste WHERE idarticulo LIKE '_T10%';
            DELETE FROM m3.estructura WHERE idarticulo LIKE '_T10%';
            DELETE FROM m3.produccion WHERE centrotrabajo LIKE 'T10%';
            DELETE FROM m3.grupoproducto WHERE grupoproducto LIKE 'T10%';
            DELETE FROM m3.grupotecnologico WHERE grupotecnologico LIKE 'T10%';
            DELETE FROM m3.proveedor WHERE proveedor LIKE 'T10%';";

        /// <summary>
        /// Cleaning before each test as well as after removes rows left by a run that stopped
        /// before Limpiar. MSTest runs this base initializer before a derived class's own, so
        /// derived inserts land on a cleaned database.
        /// </summary>
        [TestInitialize]
        public void Preparar()
        {
            Ejecutar(Limpieza);
        }

        [TestCleanup]
        public void Limpiar()
        {
            Ejecutar(Limpieza);
        }

        /// <summary>
        /// Runs SQL on the database of the FENREVIASharedEntities connection string; values go in as @p0, @p1, ...
        /// Several statements in one call run in one transaction.
        /// </summary>
        protected static object Ejecutar(string sql, params object[] valores)
        {
            // The configured string is an Entity Framework one, so only its provider part is
            // handed to Npgsql.
            var cadena = new EntityConnectionStringBuilder(ConfigurationManager.ConnectionStrings["FENREVIASharedEntities"].ConnectionString).ProviderConnectionString;
            using (var conexion = new NpgsqlConnection(cadena))
            using (var comando = new NpgsqlCommand(sql, conexion))
            {
                for (var i = 0; i < valores.Length; i++)
                {
                    // Parameters are named p0, p1, … by position, matching @p0, @p1 in the SQL.
                    comando.Parameters.AddWithValue("p" + i, valores[i]);
                }
                conexion.Open();
                // ExecuteScalar gives the first column of the first row, or null for statements
                // that return no rows; tests use it to read back a single value to check.
                return comando.ExecuteScalar();
            }
        }
    }
}
