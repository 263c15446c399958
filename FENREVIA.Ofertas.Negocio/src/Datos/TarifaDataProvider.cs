/*
 * Reads tariff data through PostgreSQL stored procedures and stores price increase records through
 * the entity context passed to the constructor. Each query method opens a new Npgsql connection
 * built from the context's connection string, adds one typed parameter per filter value, fills a
 * DataSet and returns its first table. IncrementarPrecios runs a procedure that returns no rows,
 * for the integer id it is given. GuardarIncrementarPrecios and ExistenTarifasIncrementoPrecios go
 * through the context itself. Dispose disposes that context, so the provider owns it once
 * constructed.
 */
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Shared.Common.Data;
using System;
using System.Data;
using Npgsql;
using NpgsqlTypes;
using System.Linq;

namespace FENREVIA.Ofertas.Negocio.Datos
{
    public class TarifaDataProvider : IDisposable
    {
        private readonly OfertasEntities Contexto;
        public TarifaDataProvider(OfertasEntities context)
        {
            this.Contexto = context;
        }

        /// <summary>
        /// Indexing the first table throws if the procedure returns no result set.
        /// </summary>
        internal DataTable ConsultarTarifas(FiltroConsultaTarifas filtro)
        {
            DataSet ds = new DataSet();

            // Its own connection, built from the context's connection string, so disposing it
            // leaves the context's connection alone.
            using (NpgsqlConnection cn = new NpgsqlConnection(Contexto.Database.Connection.ConnectionString))
            {
                NpgsqlCommand comando = cn.CreateCommand();
                comando.CommandText = "SP_InterfaseM3_ConsultaTarifas";
                comando.CommandTimeout = 60000;
                comando.CommandType = CommandType.StoredProcedure;
                // The cast to object lets ?? replace a null string with DBNull.Value, so an unset
                // filter reaches the procedure as SQL NULL; 15 is the declared parameter size.
                comando.Parameters.Add("@grupoCliente", NpgsqlDbType.Varchar, 15).Value = (object)filtro.Grupo ?? DBNull.Value;
                comando.Parameters.Add("@cliente", NpgsqlDbType.Varchar, 15).Value = (object)filtro.Cliente ?? DBNull.Value;
                comando.Parameters.Add("@clienteFinal", NpgsqlDbType.Varchar, 15).Value = (object)filtro.ClienteFinal ?? DBNull.Value;
                comando.Parameters.Add("@representante", NpgsqlDbType.Varchar, 15).Value = (object)filtro.Representante ?? DBNull.Value;
                comando.Parameters.Add("@articulo", NpgsqlDbType.Varchar, 15).Value = (object)filtro.Articulo ?? DBNull.Value;
                comando.Parameters.Add("@tipoTarifa", NpgsqlDbType.Varchar, 2).Value = (object)filtro.ListaPrecios ?? DBNull.Value;
                // DBNull is cast to object so both branches of the conditional have one type; a
                // null Fecha is sent as NULL.
                comando.Parameters.Add("@fecha", NpgsqlDbType.Timestamp).Value = filtro.Fecha.HasValue ? filtro.Fecha.Value : (object)DBNull.Value;
                comando.Parameters.Add("@verHistorico", NpgsqlDbType.Boolean).Value = filtro.VerHistorico;
                comando.Parameters.Add("@verCoste", NpgsqlDbType.Boolean).Value = filtro.VerCoste;
                comando.Parameters.Add("@verReferenciaInterna", NpgsqlDbType.Boolean).Value = filtro.VerReferenciaInterna;
                // Allowed assistants are sent as one comma-separated string.
                comando.Parameters.Add("@listaAsistentes", NpgsqlDbType.Varchar).Value = string.Join(",", filtro.AsistentesPermitidas.ToArray());

                cn.Open();

                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(comando))
                {
                    // The connection is already open, so Fill leaves it open and the enclosing
                    // using closes it.
                    adapter.Fill(ds);
                    return ds.Tables[0];
                }
            }
        }

		/// <summary>
		/// Follows the same pattern as ConsultarTarifas. It takes a smaller filter and adds the
		/// EscaladoKg value converted by DbHelper.ToADOParameterValue.
		/// </summary>
		internal DataTable ConsultarComparativaVA(FiltroConsultaComparativaVA filtro)
		{
			DataSet ds = new DataSet();

			using (NpgsqlConnection cn = new NpgsqlConnection(Contexto.Database.Connection.ConnectionString))
			{
				NpgsqlCommand comando = cn.CreateCommand();
				comando.CommandText = "SP_InterfaseM3_ConsultaComparativaVA";
				comando.CommandTimeout = 60000;
				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.Add("@grupoCliente", NpgsqlDbType.Varchar, 15).Value = (object)filtro.Grupo ?? DBNull.Value;
				comando.Parameters.Add("@cliente", NpgsqlDbType.Varchar, 15).Value = (object)filtro.Cliente ?? DBNull.Value;
				comando.Parameters.Add("@clienteFinal", NpgsqlDbType.Varchar, 15).Value = (object)filtro.ClienteFinal ?? DBNull.Value;
				comando.Parameters.Add("@articulo", NpgsqlDbType.Varchar, 15).Value = (object)filtro.Articulo ?? DBNull.Value;
				comando.Parameters.Add("@verReferenciaInterna", NpgsqlDbType.Boolean).Value = filtro.VerReferenciaInterna;
				comando.Parameters.Add("@escaladoKg", NpgsqlDbType.Integer).Value = DbHelper.ToADOParameterValue(filtro.EscaladoKg, true);
				comando.Parameters.Add("@listaAsistentes", NpgsqlDbType.Varchar).Value = string.Join(",", filtro.AsistentesPermitidas.ToArray());

				cn.Open();

				using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(comando))
				{
					adapter.Fill(ds);
					return ds.Tables[0];
				}
			}
		}

		internal void GuardarIncrementarPrecios(IncrementoPrecio simulacion)
        {
            // SaveChanges also persists any other pending changes tracked by the same context.
            Contexto.IncrementosPrecios.Add(simulacion);
            Contexto.SaveChanges();
        }

        internal void IncrementarPrecios(int idIncrementoPrecios)
        {
            using (NpgsqlConnection cn = new NpgsqlConnection(Contexto.Database.Connection.ConnectionString))
            {
                using (NpgsqlCommand comando = cn.CreateCommand())
                {
                    comando.CommandText = "SP_InterfaseM3_IncrementarPrecios";
                    comando.CommandTimeout = 60000;
                    comando.CommandType = CommandType.StoredProcedure;
                    comando.Parameters.Add("@idIncrementoPrecios", NpgsqlDbType.Integer).Value = idIncrementoPrecios;

                    // ExecuteNonQuery needs an open connection, unlike the adapter-based methods,
                    // which could open it themselves.
                    cn.Open();

                    comando.ExecuteNonQuery();
                }
            }
        }

        public void Dispose()
        {
            // Disposing the context ends its use by every method of this provider.
            this.Contexto.Dispose();
        }

		internal DataTable ObtenerTarifasFuturas(string cliente, string moneda, DateTime fechaInicio)
		{
			DataSet ds = new DataSet();

			using (NpgsqlConnection cn = new NpgsqlConnection(Contexto.Database.Connection.ConnectionString))
			{
				NpgsqlCommand comando = cn.CreateCommand();
				comando.CommandText = "SP_InterfaseM3_ExisteTarifaFutura";
				comando.CommandTimeout = 60000;
				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.Add("@cliente", NpgsqlDbType.Varchar, 15).Value = (object)cliente ?? DBNull.Value;
				// Unlike cliente, a null moneda is sent as an empty string rather than NULL.
				comando.Parameters.Add("@moneda", NpgsqlDbType.Varchar).Value = moneda ?? string.Empty;
				comando.Parameters.Add("@fechaInicio", NpgsqlDbType.Timestamp).Value = fechaInicio;

				cn.Open();

				using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(comando))
				{
					adapter.Fill(ds);
					return ds.Tables[0];
				}
			}
		}

		/// <summary>
		/// Counts a record when it matches the client and NuevaFechaInicio lies in the half-open
		/// range [fechaInicio, fechaFin). A record starting exactly at fechaFin is not counted. The
		/// query is evaluated through the context.
		/// </summary>
		internal bool ExistenTarifasIncrementoPrecios(string cliente, DateTime fechaInicio, DateTime fechaFin)
		{
			return this.Contexto.IncrementosPrecios.Any(i => i.Cliente == cliente && i.NuevaFechaInicio >= fechaInicio && i.NuevaFechaInicio < fechaFin);
		}
	}
}
