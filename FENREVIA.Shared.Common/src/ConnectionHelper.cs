using System.Data.Entity;

namespace FENREVIA.Shared.Common
{
    public static class ConnectionHelper
    {
        /// <summary>
        /// The environment is named after the database the context connects to, and its server.
        /// </summary>
        public static string ObtenerEntornoAplicacion(DbContext contexto)
        {
            var conexion = contexto.Database.Connection;
            return string.Format("{0} ({1})", conexion.Database, conexion.DataSource);
        }
    }
}
