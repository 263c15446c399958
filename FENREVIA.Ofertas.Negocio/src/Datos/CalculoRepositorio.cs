/*
 * Reads and edits calculation settings per business: which criteria a calculation uses, its cost
 * scales and its per-criterion values. Simple lookups and edits go through the entity sets of the
 * shared context and are only tracked here, never saved. Bulk value grids come from PostgreSQL
 * stored procedures run with Npgsql into DataTables. The SP_Calculo_* calls reuse the context's
 * connection, while the catalogue and customer price lookups open a connection of their own from
 * the same connection string. ObtenerConfiguracionCalculo gathers what pricing needs for one
 * business and loads only the value lists for criteria the calculation contains.
 */
using System.Linq;
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Shared.Common.Data;
using System.Data.Entity;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using NpgsqlTypes;
using System;

namespace FENREVIA.Ofertas.Negocio.Datos
{
    public class CalculoRepositorio : Repositorio<Calculo>
    {
        public CalculoRepositorio(OfertasEntities context) : base(context)
        {
        }

        public OfertasEntities contextoOferta
        {
            get { return Contexto as OfertasEntities; }
        }

        /// <summary>
        /// Returns the criteria not yet attached to the calculation. ValoresCalculo is appended to
        /// the exclusion list so it is never offered, even when it is not attached. The list
        /// becomes an IN filter in the query.
        /// </summary>
        internal List<Criterio> SeleccionarCriteriosPendientes(short idCalculo)
        {
            var listCriteriosAnadidos = contextoOferta.Calculo_Criterio.Where(c => c.IdCalculo == idCalculo).Select(c => c.IdCriterio).ToList();
            listCriteriosAnadidos.Add((short)Criterios.ValoresCalculo);

            return contextoOferta.Criterios
                .Where(c => !listCriteriosAnadidos.Contains(c.IdCriterio))
                .ToList();
        }

        /// <summary>
        /// The calculations of a business, or of every business when none is given, with the
        /// business's description.
        /// </summary>
        public List<DatosCalculo> SeleccionParametrizaciones(short? idNegocio)
        {
            // When idNegocio is null the first condition is true for every row, so all
            // calculations pass. The inner join drops any calculation whose business row is
            // missing.
            return contextoOferta.Calculos
                .Where(c => idNegocio == null || c.IdNegocio == idNegocio.Value)
                .Join(contextoOferta.Negocios, c => c.IdNegocio, n => n.IdNegocio,
                    (c, n) => new DatosCalculo() { IdCalculo = c.IdCalculo, IdNegocio = c.IdNegocio, Negocio = n.Descripcion })
                .OrderBy(d => d.Negocio)
                .ToList();
        }

        /// <summary>
        /// Ordered by criterion id so callers get a stable order.
        /// </summary>
        public List<Calculo_Criterio> SeleccionarCriterios(short idCalculo)
        {
            return contextoOferta.Calculo_Criterio.Where(c => c.IdCalculo == idCalculo)
                .OrderBy(c => c.IdCriterio)
                .ToList();
        }

        /// <summary>
        /// Null optional filters are sent as 0, so the procedure receives 0 rather than DBNull for
        /// "not given". The command runs on the context's connection and NpgsqlDataAdapter opens and
        /// closes it if it is closed.
        /// </summary>
        public DataTable SeleccionarValoresCriterioBase(short idCalculo, short idNegocio, int? idEscaladoCoste, short? idAplicacion, short? idEscaladoKg, short idTipoPrecio)
        {
            // Every SP_Calculo_* reader below follows this same pattern: a named result table is
            // filled by a stored-procedure command on the context's connection.
            DataTable dt = new DataTable("Resultados");

            using (NpgsqlCommand comando = (Contexto.Database.Connection as NpgsqlConnection).CreateCommand())
            {
                comando.CommandText = "SP_Calculo_ObtenerValoresCriterioBase";
                // Npgsql counts CommandTimeout in seconds.
                comando.CommandTimeout = 60000;
                comando.CommandType = CommandType.StoredProcedure;

                comando.Parameters.Add("@idCalculo", NpgsqlDbType.Smallint).Value = idCalculo;
                comando.Parameters.Add("@idNegocio", NpgsqlDbType.Smallint).Value = idNegocio;
                comando.Parameters.Add("@idEscaladoCoste", NpgsqlDbType.Integer).Value = idEscaladoCoste ?? 0;
                comando.Parameters.Add("@idAplicacion", NpgsqlDbType.Smallint).Value = idAplicacion ?? 0;
                comando.Parameters.Add("@idEscaladoKg", NpgsqlDbType.Smallint).Value = idEscaladoKg ?? 0;
                comando.Parameters.Add("@idTipoPrecio", NpgsqlDbType.Smallint).Value = idTipoPrecio;

                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(comando))
                {
                    adapter.Fill(dt);
                    // The filled DataTable holds its own rows, so it stays usable after the
                    // adapter and the command are disposed on return.
                    return dt;
                }
            }
        }

        /// <summary>
        /// Same pattern as SeleccionarValoresCriterioBase, for the kilo-scale adjustment values,
        /// with no optional filters.
        /// </summary>
        public DataTable SeleccionarValoresCriterioAjusteKg(short idCalculo, short idNegocio, short idTipoPrecio)
        {
            DataTable dt = new DataTable("Resultados");

            using (NpgsqlCommand comando = (Contexto.Database.Connection as NpgsqlConnection).CreateCommand())
            {
                comando.CommandText = "SP_Calculo_ObtenerValoresAjusteKg";
                comando.CommandTimeout = 60000;
                comando.CommandType = CommandType.StoredProcedure;

                comando.Parameters.Add("@idCalculo", NpgsqlDbType.Smallint).Value = idCalculo;
                comando.Parameters.Add("@idNegocio", NpgsqlDbType.Smallint).Value = idNegocio;
                comando.Parameters.Add("@idTipoPrecio", NpgsqlDbType.Smallint).Value = idTipoPrecio;

                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(comando))
                {
                    adapter.Fill(dt);
                    return dt;
                }
            }
        }

        /// <summary>
        /// Returns one entry per distinct pair of kilo scale and price type used by the
        /// calculation. The deduplication runs in the query itself, on the projected pair.
        /// </summary>
        public List<CriterioBaseEscaladoPrecio> ObtenerEscaladosPreciosCriterioAjusteKg(short idCalculo)
        {
            return contextoOferta.Calculo_EscaladoKg.Where(a => a.IdCalculo == idCalculo)
                .Select(v => new CriterioBaseEscaladoPrecio() { IdEscaladoKg = v.IdEscaladoKg, IdTipoPrecio = v.IdTipoPrecio })
                .Distinct().ToList();
        }

        /// <summary>
        /// True when any calculation of the business lists the criterion. The business filter goes
        /// through each link row's Calculo navigation.
        /// </summary>
        internal bool UsaCriterio(short idNegocio, short idCriterio)
        {
            return contextoOferta.Calculo_Criterio.Where(c => c.Calculo.IdNegocio == idNegocio).Any(c => c.IdCriterio == idCriterio);
        }

        /// <summary>
        /// Zone values of a calculation for one price type, with the same command setup as the
        /// other procedure reads.
        /// </summary>
        public DataTable SeleccionarValoresCriterioZona(short idCalculo, short idTipoPrecio)
        {
            DataTable dt = new DataTable("Resultados");

            using (NpgsqlCommand comando = (Contexto.Database.Connection as NpgsqlConnection).CreateCommand())
            {
                comando.CommandText = "SP_Calculo_ObtenerValoresZona";
                comando.CommandTimeout = 60000;
                comando.CommandType = CommandType.StoredProcedure;

                comando.Parameters.Add("@idCalculo", NpgsqlDbType.Smallint).Value = idCalculo;
                comando.Parameters.Add("@idTipoPrecio", NpgsqlDbType.Smallint).Value = idTipoPrecio;

                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(comando))
                {
                    adapter.Fill(dt);
                    return dt;
                }
            }
        }

        /// <summary>
        /// Polymer counterpart of SeleccionarValoresCriterioZona.
        /// </summary>
        public DataTable SeleccionarValoresCriterioPolimero(short idCalculo, short idTipoPrecio)
        {
            DataTable dt = new DataTable("Resultados");

            using (NpgsqlCommand comando = (Contexto.Database.Connection as NpgsqlConnection).CreateCommand())
            {
                comando.CommandText = "SP_Calculo_ObtenerValoresPolimero";
                comando.CommandTimeout = 60000;
                comando.CommandType = CommandType.StoredProcedure;

                comando.Parameters.Add("@idCalculo", NpgsqlDbType.Smallint).Value = idCalculo;
                comando.Parameters.Add("@idTipoPrecio", NpgsqlDbType.Smallint).Value = idTipoPrecio;

                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(comando))
                {
                    adapter.Fill(dt);
                    return dt;
                }
            }
        }

        /// <summary>
        /// Only tracks the new cost scale row for insertion when the context is saved.
        /// </summary>
        public void AnadirEscaladoCoste(Calculo_EscaladoCoste escaladoCoste)
        {
            contextoOferta.Calculo_EscaladoCoste.Add(escaladoCoste);
        }

        /// <summary>
        /// Only tracks the new link. Nothing here checks whether the pair is already attached.
        /// </summary>
        public void AnadirCriterio(short idCalculo, short idCriterio)
        {
            var calculoCriterio = new Calculo_Criterio()
            {
                IdCalculo = idCalculo,
                IdCriterio = idCriterio
            };
            contextoOferta.Calculo_Criterio.Add(calculoCriterio);
        }

        /// <summary>
        /// Does nothing when the calculation does not use the criterion.
        /// </summary>
        public void EliminarCriterio(short idCalculo, short idCriterio)
        {
            var calculoCriterio = contextoOferta.Calculo_Criterio.Where(c => c.IdCalculo == idCalculo && c.IdCriterio == idCriterio).FirstOrDefault();
            if (calculoCriterio != null)
            {
                contextoOferta.Calculo_Criterio.Remove(calculoCriterio);
            }
        }

        /// <summary>
        /// Returns the business's calculation with its criteria loaded, or null when the business
        /// has none.
        /// </summary>
        public Calculo ObtenerCalculoNegocio(short idNegocio)
        {
            return contextoOferta.Calculos
                .Include(c => c.Criterios)
                .Where(c => c.IdNegocio == idNegocio)
                .FirstOrDefault();
        }

        /// <summary>
        /// Builds the pricing inputs for one business: its calculation with criteria and cost
        /// scales, plus the value rows that match the given application, area and polymer.
        /// </summary>
        public ConfiguracionCalculo ObtenerConfiguracionCalculo(short idNegocio, short idAplicacion, string idArea, short idPolimero)
        {
            var config = new ConfiguracionCalculo();

            // Criteria and cost scales are loaded in the same query as the calculation.
            config.Calculo = contextoOferta.Calculos
                .Include(c => c.Criterios)
                .Include(c => c.EscaladosCoste)
                .Where(c => c.IdNegocio == idNegocio)
                .FirstOrDefault();

            // With no calculation for the business, the config is returned with Calculo null and
            // none of its value lists filled here.
            if (config.Calculo != null)
            {
                // Base values depend only on the calculation and the application, and they are
                // loaded whenever a calculation exists.
                config.ValoresBase = contextoOferta.Calculo_Valores
                    .Where(v => v.IdCalculo == config.Calculo.IdCalculo && v.IdAplicacion == idAplicacion)
                    .ToList();

                // Each optional list is queried only when the calculation uses that criterion, so
                // a list for an unused criterion is never filled here.
                if (config.ContieneCriterio((short)Criterios.AjusteEscaladoKg))
                {
                    config.ValoresAjusteEscaladoKg = contextoOferta.Calculo_EscaladoKg
                        .Where(a => a.IdCalculo == config.Calculo.IdCalculo && a.IdAplicacion == idAplicacion)
                        .ToList();
                }

                if (config.ContieneCriterio((short)Criterios.Area))
                {
                    // Area values are filtered by area, and polymer values below by polymer, not
                    // by application as the base and kilo-scale values are.
                    config.ValoresAreas = contextoOferta.Calculo_Area
                        .Where(a => a.IdCalculo == config.Calculo.IdCalculo && a.IdArea == idArea)
                        .ToList();
                }

                if (config.ContieneCriterio((short)Criterios.Polimero))
                {
                    config.ValoresPolimeros = contextoOferta.Calculo_Polimero
                        .Where(f => f.IdCalculo == config.Calculo.IdCalculo && f.IdPolimero == idPolimero)
                        .ToList();
                }
            }

            return config;
        }

        /// <summary>
        /// Catalogue price per kilo scale for an article and currency. A null article is sent as
        /// DBNull, but a null currency is sent as an empty string.
        /// </summary>
        public Dictionary<short, decimal> ObtenerTarifaCatalogo(string idArticulo, string moneda)
        {
            var dict = new Dictionary<short, decimal>();

            // Its own connection, built from the context's connection string, so disposing it
            // leaves the context's connection alone.
            using (NpgsqlConnection cnn = new NpgsqlConnection(Contexto.Database.Connection.ConnectionString))
            {
                NpgsqlCommand dbCommand = cnn.CreateCommand();
                dbCommand.CommandText = "SP_InterfaseM3_PrecioCatalogo";
                dbCommand.CommandTimeout = 60000;
                dbCommand.CommandType = CommandType.StoredProcedure;

                dbCommand.Parameters.Add("@articulo", NpgsqlDbType.Varchar).Value = (object)idArticulo ?? DBNull.Value;
                dbCommand.Parameters.Add("@moneda", NpgsqlDbType.Varchar).Value = moneda ?? string.Empty;


                cnn.Open();
                var rdr = dbCommand.ExecuteReader();
                while (rdr.Read())
                {
                    short escaladoKg = Convert.ToInt16(rdr["EscaladoKg"]);
                    decimal valor = Convert.ToDecimal(rdr["Valor"]);

                    // Rows with a scale of 0 or below are skipped, and 0 is
                    // ListaEscaladosKg.EscaladoPrecioUnico. For rows (0, 12.5) and (25, 10.2) the
                    // result is {25: 10.2}. A second row with the same positive scale makes
                    // Dictionary.Add throw ArgumentException.
                    if (escaladoKg > 0)
                    {
                        dict.Add(escaladoKg, valor);
                    }
                }

                // The reader is closed before the using block disposes the connection.
                rdr.Close();
            }

            return dict;
        }

        /// <summary>
        /// Customer price history for one article. It uses the same connection handling as
        /// ObtenerTarifaCatalogo, so the context's connection is left alone.
        /// </summary>
        internal DataTable ObtenerHistoricoPreciosCliente(string idArticulo, string idCliente, string moneda)
        {
            DataTable dt = new DataTable();
            using (NpgsqlConnection cnn = new NpgsqlConnection(Contexto.Database.Connection.ConnectionString))
            {
                NpgsqlCommand dbCommand = cnn.CreateCommand();
                dbCommand.CommandText = "SP_InterfaseM3_ObtenerPreciosCliente";
                dbCommand.CommandTimeout = 60000;
                dbCommand.CommandType = CommandType.StoredProcedure;

                dbCommand.Parameters.Add("@articulo", NpgsqlDbType.Varchar).Value = (object)idArticulo ?? DBNull.Value;
                dbCommand.Parameters.Add("@cliente", NpgsqlDbType.Varchar).Value = (object)idCliente ?? DBNull.Value;
                dbCommand.Parameters.Add("@moneda", NpgsqlDbType.Varchar).Value = moneda ?? string.Empty;

                // The connection is opened here, so the adapter leaves it open after Fill, and the
                // using block closes it on return.
                cnn.Open();

                using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(dbCommand))
                {
                    da.Fill(dt);
                    return dt;
                }
            }
        }

        /// <summary>
        /// Same call and parameters as ObtenerHistoricoPreciosCliente, against the procedure for
        /// other customers' prices.
        /// </summary>
        internal DataTable ObtenerHistoricoPreciosOtrosCliente(string idArticulo, string idCliente, string moneda)
        {
            DataTable dt = new DataTable();
            using (NpgsqlConnection cnn = new NpgsqlConnection(Contexto.Database.Connection.ConnectionString))
            {
                NpgsqlCommand dbCommand = cnn.CreateCommand();
                dbCommand.CommandText = "SP_InterfaseM3_ObtenerPreciosOtrosClientes";
                dbCommand.CommandTimeout = 60000;
                dbCommand.CommandType = CommandType.StoredProcedure;

                dbCommand.Parameters.Add("@articulo", NpgsqlDbType.Varchar).Value = (object)idArticulo ?? DBNull.Value;
                dbCommand.Parameters.Add("@cliente", NpgsqlDbType.Varchar).Value = (object)idCliente ?? DBNull.Value;
                dbCommand.Parameters.Add("@moneda", NpgsqlDbType.Varchar).Value = moneda ?? string.Empty;

                cnn.Open();

                using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(dbCommand))
                {
                    da.Fill(dt);
                    return dt;
                }
            }
        }

        /// <summary>
        /// Maps each reader row to a Precio: eight fixed fields read by column name, plus one price
        /// per kilo scale taken from the later columns.
        /// </summary>
        private List<Precio> FillPrecios(NpgsqlDataReader dr)
        {
            var lista = new List<Precio>();

            short skipFields = 8;
            // Column names from position 8 onward are read once, before the first row, as
            // candidate scale names. The reader needs at least eight columns, because
            // Enumerable.Range throws on a negative count.
            List<string> nombreEscalados = Enumerable.Range(skipFields, dr.FieldCount - skipFields).Select(dr.GetName).ToList();

            while (dr.Read())
            {
                Precio precio = new Precio();
                precio.Orden = Convert.ToInt16(dr["Orden"]);
                precio.EsVigente = Convert.ToBoolean(dr["EsVigente"]);
                precio.TipoTarifa = dr["TipoTarifa"].ToString();
                precio.OrigenPrecio = dr["OrigenPrecio"].ToString();
                precio.FechaInicio = Convert.ToDateTime(dr["FechaInicio"]);
                precio.FechaFin = Convert.ToDateTime(dr["FechaFin"]);
                precio.Cliente = dr["Cliente"].ToString();
                precio.Moneda = dr["Moneda"].ToString();

                foreach (string nombreEscalado in nombreEscalados)
                {
                    short escalado;
                    // Only columns whose name parses as a short become scales, and a cell for
                    // which GetNullableDecimal returns null adds no entry. For example, with later
                    // columns named 25, 50 and X, a row with 25 = 9.8 and 50 empty gives
                    // PreciosEscalado {25: 9.8}.
                    if (short.TryParse(nombreEscalado, out escalado))
                    {
                        var precioEscalado = dr[nombreEscalado].GetNullableDecimal();
                        if (precioEscalado != null)
                        {
                            precio.PreciosEscalado.Add(escalado, precioEscalado.Value);
                        }
                    }
                }

                lista.Add(precio);
            }

            return lista;
        }
    }
}
