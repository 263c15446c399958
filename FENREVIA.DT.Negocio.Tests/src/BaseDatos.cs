using System.Configuration;
using System.Linq;
using System.Data.Entity.Core.EntityClient;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Npgsql;

namespace FENREVIA.DT.Negocio.Tests
{
    /// <summary>
    /// Tests that put their own rows into the documentation schema (FENREVIA.DT.Negocio/sql/dt.sql, loaded by .ci/run).
    /// Their articles are coded "_T05...", other text keys hold "T05", numeric keys start at 31001 and languages are
    /// described "T05..."; those rows are removed before and after each test.
    /// </summary>
    public abstract class PruebaBaseDatos
    {
        private const string Limpieza = @"
            DELETE FROM dt.articulo WHERE idarticulo LIKE '_T05%';
            DELETE FROM dt.controlcalidad WHERE idarticulo LIKE '_T05%';
            DELETE FROM dt.material WHERE idarticulo LIKE '_T05%';
            DELETE FROM dt.dt_articulo_cliente WHERE idarticulo LIKE '_T05%';
            DELETE FROM dt.dt_articulo_cliente_lote WHERE idarticulo LIKE '_T05%';
            DELETE FROM dt.cas WHERE idcas LIKE '%T05%';
            DELETE FROM dt.norma WHERE idnorma LIKE '%T05%';
            DELETE FROM dt.escenario WHERE codigo LIKE '%T05%';
            DELETE FROM dt.cliente WHERE idcliente LIKE '%T05%';
            DELETE FROM dt.usuario WHERE idusuario >= 31001;
            DELETE FROM dt.rol WHERE idrol >= 31001;
            DELETE FROM dt.aditivo WHERE idaditivo >= 31001;
            DELETE FROM dt.polimero WHERE idpolimero >= 31001;
            DELETE FROM dt.svhc WHERE idsvhc >= 31001;
            DELETE FROM dt.tipoclasificacion WHERE idtipoclasificacion >= 31001;
            DELETE FROM dt.tipofibra WHERE idtipofibra >= 31001;
            DELETE FROM dt.productconditioning WHERE idproductconditioning >= 31001;
            DELETE FROM dt.puntofusion WHERE idpuntofusion >= 31001;
            DELETE FROM dt.titulofibra WHERE idtitulo >= 31001;
            DELETE FROM dt.tipoplasticodt WHERE idtipoplasticodt >= 31001;
            DELETE FROM dt.idioma WHERE descripcion LIKE 'T05%';
            DELETE FROM m3.articulo WHERE idarticulo LIKE '_T05%';
            DELETE FROM m3.entrega WHERE idarticulo LIKE '_T05%';
            DELETE FROM shared.articulo WHERE idarticulo LIKE '_T05%';";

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
        /// Runs SQL on the database of the DocumentacionTecnicaEntities connection string; values go in as @p0, @p1, ...
        /// Several statements in one call run in one transaction.
        /// </summary>
        protected static object Ejecutar(string sql, params object[] valores)
        {
            var cadena = new EntityConnectionStringBuilder(ConfigurationManager.ConnectionStrings["DocumentacionTecnicaEntities"].ConnectionString).ProviderConnectionString;
            using (var conexion = new NpgsqlConnection(cadena))
            using (var comando = new NpgsqlCommand(sql, conexion))
            {
                for (var i = 0; i < valores.Length; i++)
                {
                    comando.Parameters.AddWithValue("p" + i, valores[i]);
                }
                conexion.Open();
                return comando.ExecuteScalar();
            }
        }

        /// <summary>
        /// An article in the documentation schema and in the ERP, made at plant 7 ("007").
        /// </summary>
        protected static void NuevoArticulo(string codigo, string descripcion, string tipo = "P")
        {
            Ejecutar("INSERT INTO dt.articulo (idarticulo, nombre, descripcion, tipoarticulo, polimero, grupotecnologico) VALUES (@p0, @p1, @p1, @p2, 'PP', 'MB110');"
                + "INSERT INTO m3.articulo (idarticulo, planta) VALUES (@p0, '007')", codigo, descripcion, tipo);
        }

        /// <summary>
        /// The lines of the stand-in's PDF ("(text) Tj T*", escaped, long lines wrapped onto lines indented four spaces),
        /// unescaped and unwrapped.
        /// </summary>
        protected static string Texto(byte[] pdf)
        {
            var lineas = Regex.Matches(Encoding.ASCII.GetString(pdf), @"^\((.*)\) Tj T\*$", RegexOptions.Multiline).Cast<Match>()
                .Select(m => Regex.Replace(m.Groups[1].Value, @"\\([0-7]{3}|.)", e => e.Groups[1].Length == 3
                    ? ((char)System.Convert.ToInt32(e.Groups[1].Value, 8)).ToString() : e.Groups[1].Value));
            return string.Join("\n", lineas).Replace("\n    ", " ");
        }
    }
}
