using FENREVIA.Shared.Negocio.Modelo;
using System;
using System.Data;
using Npgsql;
using NpgsqlTypes;
using FENREVIA.Shared.Common.Data;

namespace FENREVIA.Shared.Negocio.Datos
{
    /// <summary>
    /// Genera el coste de artículos
    /// </summary>
    internal class CosteDataProvider
    {
        /// <summary>
        /// Default cost type and structure used by the short overload.
        /// </summary>
        private const string TipoCosteDefault = "4";
        private const string EstructuraDefault = "FAB";

        #region Métodos Públicos
        /// <summary>
        /// Devuelve el coste de un artículo con lo valores por defecto, considerado la fecha actual como base
        /// </summary>
        /// <param name="idArticulo">Código del artículo</param>
        /// <param name="planta">Planta de fabricación para calcular (Es importante en OS porque cambian los costes en función de la planta)</param>
        /// <param name="warnings">Chequea que determinados valores necesarios para el cálculo están correctamente configurados</param>
        public decimal CosteArticulo(string idArticulo, short planta, out string warnings)
        {
            // Uses the current date, detail costs and a 0.05 shrinkage fraction.
            return CosteArticulo(idArticulo, planta, TipoCosteDefault, EstructuraDefault, DateTime.Now, true, 0.05M,
                out warnings);
        }

        /// <summary>
        /// Devuelve el coste de un artículo
        /// </summary>
        /// <param name="idArticulo">Código del artículo</param>
        /// <param name="planta">Planta de fabricación para calcular (Es importante en OS porque cambian los costes en función de la planta)</param>
        /// <param name="tipoCoste">Tipo de Coste</param>
        /// <param name="estructura">Estructura de Calculo</param>
        /// <param name="fecha">Fecha de calculo (es importante porque en OS afecta al cálculo de la merma)</param>
        /// <param name="usaDetalle">Indica si queremos los costes con detalle, o se genera con los valores del encabezado (@usaDetalle=0, para estructuras que no se compran ni se venden, ej. FAB)</param>
        /// <param name="porcentajeMerma">Permite ajustar el % de merma</param>
        /// <param name="warnings">Chequea que determinados valores necesarios para el cálculo están correctamente configurados</param>
        public decimal CosteArticulo(string idArticulo, short planta, string tipoCoste, string estructura,
            System.DateTime? fecha, bool usaDetalle, decimal? porcentajeMerma, out string warnings)
        {
            // The output parameter is written on every path, even when no row is read.
            warnings = null;
            decimal coste = 0;
            using (var context = new FENREVIASharedEntities())
            {
                // A separate ADO.NET connection is opened from the context's connection string, so
                // the output warnings parameter can be read.
                using (var conn = new NpgsqlConnection(context.Database.Connection.ConnectionString))
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = "SP_Calcular_Coste_Articulo_Ext";
                        // The timeout is in seconds, so 60000 is about 16.7 hours.
                        command.CommandTimeout = 60000;
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add("@idArticulo", NpgsqlDbType.Varchar).Value = idArticulo;
                        // The plant is sent as three digits with leading zeros, e.g. 7 becomes
                        // "007".
                        command.Parameters.Add("@idPlanta", NpgsqlDbType.Varchar).Value = planta.ToString("000");
                        command.Parameters.Add("@tipoCoste", NpgsqlDbType.Varchar, 1).Value = tipoCoste;
                        command.Parameters.Add("@estructura", NpgsqlDbType.Varchar, 3).Value = estructura;
                        command.Parameters.Add("@fecha", NpgsqlDbType.Timestamp).Value = fecha.ToADOParameterValue();
                        command.Parameters.Add("@usaDetalle", NpgsqlDbType.Boolean).Value = usaDetalle;
                        command.Parameters.Add("@porcentajeMerma", NpgsqlDbType.Numeric).Value = porcentajeMerma.ToADOParameterValue(false);
                        NpgsqlParameter paramWarnings = new NpgsqlParameter("@warnings", NpgsqlDbType.Varchar, 4000)
                        {
                            Direction = ParameterDirection.Output
                        };
                        command.Parameters.Add(paramWarnings).Value = null;

                        conn.Open();
                        // Only the first column of the first row is read; with no row or a null
                        // value the cost is 0.
                        using (NpgsqlDataReader reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                coste = reader[0].GetNullableDecimal() ?? 0.0M;
                            }
                        }
                        // Output parameters are only filled once the reader is closed, so this
                        // read must stay after the reader's using block.
                        warnings = paramWarnings.Value.ToString();
                    }
                }
            }
            return coste;
        }
        #endregion
    }
}
