using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Shared.Common.Data;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace FENREVIA.Ofertas.Negocio.Datos
{
    /// <summary>
    /// Runs the tariff stored procedures over the Entity Framework connection. Disposing this
    /// object disposes the context.
    /// </summary>
    public class TarifaDataProvider : IDisposable
    {
        private readonly OfertasEntities Contexto;
        public TarifaDataProvider(OfertasEntities context)
        {
            this.Contexto = context;
        }

        internal DataTable ConsultarTarifas(FiltroConsultaTarifas filtro)
        {
            DataSet ds = new DataSet();

            // Disposing this connection closes the context's own connection, so each query method
            // is meant to be called once per context.
            using (SqlConnection cn = Contexto.Database.Connection as SqlConnection)
            {
                SqlCommand comando = cn.CreateCommand();
                comando.CommandText = "SP_InterfaseM3_ConsultaTarifas";
                // CommandTimeout is in seconds, so 60000 is about 16.7 hours.
                comando.CommandTimeout = 60000;
                comando.CommandType = CommandType.StoredProcedure;
                comando.Parameters.Add("@grupoCliente", SqlDbType.VarChar, 15).Value = filtro.Grupo; ;
                comando.Parameters.Add("@cliente", SqlDbType.VarChar, 15).Value = filtro.Cliente;
                comando.Parameters.Add("@clienteFinal", SqlDbType.VarChar, 15).Value = filtro.ClienteFinal;
                comando.Parameters.Add("@representante", SqlDbType.VarChar, 15).Value = filtro.Representante;
                comando.Parameters.Add("@articulo", SqlDbType.VarChar, 15).Value = filtro.Articulo;
                comando.Parameters.Add("@tipoTarifa", SqlDbType.VarChar, 2).Value = filtro.ListaPrecios;
                comando.Parameters.Add("@fecha", SqlDbType.DateTime).Value = filtro.Fecha.HasValue ? filtro.Fecha.Value : (object)DBNull.Value;
                comando.Parameters.Add("@verHistorico", SqlDbType.Bit).Value = filtro.VerHistorico;
                comando.Parameters.Add("@verCoste", SqlDbType.Bit).Value = filtro.VerCoste;
                comando.Parameters.Add("@verReferenciaInterna", SqlDbType.Bit).Value = filtro.VerReferenciaInterna;
                // Allowed assistants are sent as one comma-separated string. It is sent with a
                // size of 200, so a longer list gets cut short.
                comando.Parameters.Add("@listaAsistentes", SqlDbType.VarChar, 200).Value = string.Join(",", filtro.AsistentesPermitidas.ToArray());

                cn.Open();

                using (SqlDataAdapter adapter = new SqlDataAdapter(comando))
                {
                    adapter.Fill(ds);
                    // Only the first result set from the procedure is returned.
                    return ds.Tables[0];
                }
            }
        }

		internal DataTable ConsultarComparativaVA(FiltroConsultaComparativaVA filtro)
		{
			DataSet ds = new DataSet();

			using (SqlConnection cn = Contexto.Database.Connection as SqlConnection)
			{
				SqlCommand comando = cn.CreateCommand();
				comando.CommandText = "SP_InterfaseM3_ConsultaComparativaVA";
				comando.CommandTimeout = 60000;
				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.Add("@grupoCliente", SqlDbType.VarChar, 15).Value = filtro.Grupo; ;
				comando.Parameters.Add("@cliente", SqlDbType.VarChar, 15).Value = filtro.Cliente;
				comando.Parameters.Add("@clienteFinal", SqlDbType.VarChar, 15).Value = filtro.ClienteFinal;
				comando.Parameters.Add("@articulo", SqlDbType.VarChar, 15).Value = filtro.Articulo;
				comando.Parameters.Add("@verReferenciaInterna", SqlDbType.Bit).Value = filtro.VerReferenciaInterna;
				// A null EscaladoKg is passed through DbHelper, presumably as DBNull, to mean no
				// scale filter.
				comando.Parameters.Add("@escaladoKg", SqlDbType.Int).Value = DbHelper.ToADOParameterValue(filtro.EscaladoKg, true);
				comando.Parameters.Add("@listaAsistentes", SqlDbType.VarChar, 200).Value = string.Join(",", filtro.AsistentesPermitidas.ToArray());

				cn.Open();

				using (SqlDataAdapter adapter = new SqlDataAdapter(comando))
				{
					adapter.Fill(ds);
					return ds.Tables[0];
				}
			}
		}

		internal void GuardarIncrementarPrecios(IncrementoPrecio simulacion)
        {
            // The simulation is only saved here. Prices change only when IncrementarPrecios is run
            // with its id.
            Contexto.IncrementosPrecios.Add(simulacion);
            Contexto.SaveChanges();
        }

        internal void IncrementarPrecios(int idIncrementoPrecios)
        {
            using (SqlConnection cn = Contexto.Database.Connection as SqlConnection)
            {
                using (SqlCommand comando = cn.CreateCommand())
                {
                    comando.CommandText = "SP_InterfaseM3_IncrementarPrecios";
                    comando.CommandTimeout = 60000;
                    comando.CommandType = CommandType.StoredProcedure;
                    comando.Parameters.Add("@idIncrementoPrecios", SqlDbType.Int).Value = idIncrementoPrecios;

                    cn.Open();

                    comando.ExecuteNonQuery();
                }
            }
        }

        public void Dispose()
        {
            this.Contexto.Dispose();
        }

		internal DataTable ObtenerTarifasFuturas(string cliente, string moneda, DateTime fechaInicio)
		{
			DataSet ds = new DataSet();

			using (SqlConnection cn = Contexto.Database.Connection as SqlConnection)
			{
				SqlCommand comando = cn.CreateCommand();
				comando.CommandText = "SP_InterfaseM3_ExisteTarifaFutura";
				comando.CommandTimeout = 60000;
				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.Add("@cliente", SqlDbType.VarChar, 15).Value = cliente;
				// A null currency is sent as an empty string, never as DBNull.
				comando.Parameters.Add("@moneda", SqlDbType.VarChar).Value = moneda ?? string.Empty;
				comando.Parameters.Add("@fechaInicio", SqlDbType.DateTime).Value = fechaInicio;

				cn.Open();

				using (SqlDataAdapter adapter = new SqlDataAdapter(comando))
				{
					adapter.Fill(ds);
					return ds.Tables[0];
				}
			}
		}

		internal bool ExistenTarifasIncrementoPrecios(string cliente, DateTime fechaInicio, DateTime fechaFin)
		{
			// The start date is inclusive and the end date exclusive, so adjacent periods do not
			// overlap.
			return this.Contexto.IncrementosPrecios.Any(i => i.Cliente == cliente && i.NuevaFechaInicio >= fechaInicio && i.NuevaFechaInicio < fechaFin);
		}
	}
}
