/*
 * Extension methods on IRepositorio that reach past the generic repository. The plant lookup calls
 * a stored procedure mapped on the FENREVIASharedEntities context taken from the repository. The
 * M3 methods instead open their own Npgsql connection with that context's connection string and
 * run stored procedures through ADO.NET. They map reader columns by name into Articulo or
 * ArticuloLote and dispose the connection, command and reader before returning. The single-item
 * methods return null when no row comes back, and the list methods return an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using NpgsqlTypes;
using FENREVIA.Shared.Negocio.Modelo;
using System.Linq;
using FENREVIA.Shared.Common.Data;

namespace FENREVIA.Shared.Negocio.Datos
{
    /// <summary>
    /// Métodos de extensión que se pueden usar en el repositorio, podrían incluirse en los modelos de datos en app específicas.
    /// </summary>
    public static class RepositorioExtensions
    {
        /// <summary>
        /// Defaults to plant 1 when the procedure returns no row, an empty string or text that does
        /// not parse as a short. For example, "3" gives 3, while "abc" or "70000" gives 1.
        /// </summary>
        public static short ObtenerPlantaArticulo(this IRepositorio<Planta> repositorio, string codigoArticulo)
        {
            short planta = 1;
            string sPlanta = repositorio.ContextoDB<FENREVIASharedEntities>().SP_ObtenerPlantaArticulo(codigoArticulo).FirstOrDefault();
            if (!string.IsNullOrEmpty(sPlanta) && short.TryParse(sPlanta, out planta))
            {
                return planta;
            }
            return 1;
        }

        #region Métodos M3

        /// <summary>
        /// Selecciona un artículo específico en M3
        /// </summary>
        /// <param name="repositorio">Instancia del repositorio</param>
        /// <param name="codigoArticulo">Código del artículo</param>
        /// <returns>Instancia del artículo</returns>
        public static Articulo ObtenerM3(this IRepositorio<Articulo> repositorio,
            string codigoArticulo)
        {
            // Stays null when the procedure returns no rows.
            Articulo resultado = null;
            // A new connection built from the context's connection string is opened and closed
            // here; the context itself is used only to read that string.
            using (
                var conn =
                    new NpgsqlConnection(
                        repositorio.ContextoDB<FENREVIASharedEntities>().Database.Connection.ConnectionString))
            {
                using (var command = conn.CreateCommand())
                {
                    command.CommandText = "SP_Obtener_ArticuloM3";
                    // CommandTimeout is measured in seconds, so 60000 allows the procedure more
                    // than 16 hours.
                    command.CommandTimeout = 60000;
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add("@idArticulo", NpgsqlDbType.Varchar, 15).Value = codigoArticulo;

                    conn.Open();

                    using (var reader = command.ExecuteReader())
                    {
                        // Only the first row is read; any further rows are ignored.
                        if (reader.Read())
                        {
                            // IdArticulo comes from the argument rather than the row. ToString
                            // turns a DBNull column into an empty string, and Kit is converted
                            // with Convert.ToBoolean.
                            resultado = new Articulo
                            {
                                IdArticulo = codigoArticulo,
                                Nombre = reader["Nombre"].ToString(),
                                Descripcion = reader["Descripcion"].ToString(),
                                Color = reader["Color"].ToString(),
                                TipoArticulo = reader["TipoArticulo"].ToString(),
                                GrupoProducto = reader["GrupoProducto"].ToString(),
                                GrupoArticulo = reader["GrupoArticulo"].ToString(),
                                GrupoTecnologico = reader["GrupoTecnologico"].ToString(),
                                Clasificacion = reader["Clasificacion"].ToString(),
                                TipoProducto = reader["TipoProducto"].ToString(),
                                Catalogo = reader["Catalogo"].ToString(),
                                KIT = Convert.ToBoolean(reader["Kit"])
                            };
                        }
                        // Returning inside the using blocks still disposes the reader, command and
                        // connection.
                        return resultado;
                    }

                }
            }
        }

        /// <summary>
        /// Selecciona artículos en M3
        /// </summary>
        /// <param name="repositorio">Instancia del repositorio</param>
        /// <param name="filtro">Filtro</param>
        /// <returns>Lista de artículos</returns>
        public static IEnumerable<Articulo> SeleccionarM3(this IRepositorio<Articulo> repositorio,
            string filtro)
        {
            // Collects every row returned and stays empty when nothing matches.
            List<Articulo> resultado = new List<Articulo>();
            using (
                var conn =
                    new NpgsqlConnection(
                        repositorio.ContextoDB<FENREVIASharedEntities>().Database.Connection.ConnectionString))
            {
                using (var command = conn.CreateCommand())
                {
                    command.CommandText = "SP_Seleccionar_ArticulosM3";
                    command.CommandTimeout = 60000;
                    command.CommandType = CommandType.StoredProcedure;
                    // The filter text is passed unchanged; how it is matched is decided by the
                    // procedure.
                    command.Parameters.Add("@filtro", NpgsqlDbType.Varchar, 15).Value = filtro;

                    conn.Open();

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Unlike ObtenerM3, IdArticulo is read from each row, because one call
                            // can return many articles.
                            Articulo art = new Articulo
                            {
                                IdArticulo = reader["IdArticulo"].ToString(),
                                Nombre = reader["Nombre"].ToString(),
                                Descripcion = reader["Descripcion"].ToString(),
                                Color = reader["Color"].ToString(),
                                TipoArticulo = reader["TipoArticulo"].ToString(),
                                GrupoProducto = reader["GrupoProducto"].ToString(),
                                GrupoArticulo = reader["GrupoArticulo"].ToString(),
                                GrupoTecnologico = reader["GrupoTecnologico"].ToString(),
                                Clasificacion = reader["Clasificacion"].ToString(),
                                TipoProducto = reader["TipoProducto"].ToString(),
                                Catalogo = reader["Catalogo"].ToString(),
                                KIT = Convert.ToBoolean(reader["Kit"])
                            };
                            resultado.Add(art);
                        }
                        // The list is fully built before the reader closes, so callers can
                        // enumerate it after the connection is gone.
                        return resultado;
                    }
                }
            }
        }

        /// <summary>
        /// Devuelve información referente a un lote
        /// </summary>
        /// <param name="repositorio">Instancia de repositorio</param>
        /// <param name="codigoArticulo">Código del artículo</param>
        /// <param name="lote">Código del lote</param>
        /// <returns>Instancia del lote</returns>
        public static ArticuloLote ObtenerLoteM3(this IRepositorio<Articulo> repositorio,
            string codigoArticulo, string lote)
        {
            // Stays null when the procedure returns no row for this article and lot.
            ArticuloLote resultado = null;
            using (
                var conn =
                    new NpgsqlConnection(
                        repositorio.ContextoDB<FENREVIASharedEntities>().Database.Connection.ConnectionString))
            {
                using (var command = conn.CreateCommand())
                {
                    command.CommandText = "SP_Obtener_LoteM3";
                    command.CommandTimeout = 60000;
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add("@idArticulo", NpgsqlDbType.Varchar, 15).Value = codigoArticulo;
                    command.Parameters.Add("@lote", NpgsqlDbType.Varchar, 15).Value = lote;

                    conn.Open();

                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // The article and lot are taken from the arguments, not the row. Linea
                            // goes through Convert.ToInt32, so that column must hold a value
                            // convertible to int.
                            resultado = new ArticuloLote
                            {
                                IdArticulo = codigoArticulo,
                                Lote = lote,
                                Asignable = reader["Asignable"].ToString(),
                                Pedido = reader["Pedido"].ToString(),
                                Linea = Convert.ToInt32(reader["Linea"]),
                                Referencia1 = reader["Referencia1"].ToString(),
                                Referencia2 = reader["Referencia2"].ToString(),
                                Origen = reader["Origen"].ToString(),
                                ControlCalidad = reader["ControlCalidad"].ToString(),
                                Estado = reader["Estado"].ToString()
                            };
                        }
                        return resultado;
                    }
                }
            }
        }

        /// <summary>
        /// Selecciona lotes en M3`
        /// </summary>
        /// <param name="repositorio">Instancia del repositorio</param>
        /// <param name="idArticulo">Código del artículo</param>
        /// <param name="lote">Código del lote</param>
        /// <returns>Lista de lotes</returns>
        public static IEnumerable<ArticuloLote> SeleccionarLotesM3(this IRepositorio<Articulo> repositorio,
            string idArticulo, string lote)
        {
            // Collects every lot row returned and stays empty when none match.
            List<ArticuloLote> resultado = new List<ArticuloLote>();
            using (
                var conn =
                    new NpgsqlConnection(
                        repositorio.ContextoDB<FENREVIASharedEntities>().Database.Connection.ConnectionString))
            {
                using (var command = conn.CreateCommand())
                {
                    command.CommandText = "SP_Seleccionar_LotesM3";
                    command.CommandTimeout = 60000;
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add("@idArticulo", NpgsqlDbType.Varchar, 15).Value = idArticulo;
                    command.Parameters.Add("@lote", NpgsqlDbType.Varchar, 15).Value = lote;

                    conn.Open();

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row supplies its own IdArticulo and Lote, since one call may
                            // return several lots.
                            ArticuloLote art = new ArticuloLote
                            {
                                IdArticulo = reader["IdArticulo"].ToString(),
                                Lote = reader["Lote"].ToString(),
                                Asignable = reader["Asignable"].ToString(),
                                Pedido = reader["Pedido"].ToString(),
                                Linea = Convert.ToInt32(reader["Linea"]),
                                Referencia1 = reader["Referencia1"].ToString(),
                                Referencia2 = reader["Referencia2"].ToString(),
                                Origen = reader["Origen"].ToString(),
                                ControlCalidad = reader["ControlCalidad"].ToString(),
                                Estado = reader["Estado"].ToString()
                            };
                            resultado.Add(art);
                        }
                        // Returned after the reader is exhausted, so no open connection is tied to
                        // the list.
                        return resultado;
                    }
                }
            }
        }
        #endregion
    }
}
