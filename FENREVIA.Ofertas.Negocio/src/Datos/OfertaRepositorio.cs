/*
 * Data access for offers (Oferta), their lines, scaled prices and calculated prices, which works
 * in two ways. The Entity Framework methods load entities through ContextoOferta and only set
 * their states: Added, Modified, Unchanged, or deleted through Remove. Nothing here calls
 * SaveChanges, so their effect lands only when the shared context is saved. The stored-procedure
 * methods open a separate Npgsql connection from the context's connection string and run at once.
 * They map reader rows into DatosOferta or PrecioEscaladoTarifa, so they see the database as last
 * saved, not the context's pending edits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using Npgsql;
using NpgsqlTypes;
using System.Linq;
using System.Linq.Expressions;
using FENREVIA.Shared.Common.Data;
using FENREVIA.Ofertas.Recursos;
using FENREVIA.Ofertas.Negocio.Modelo;

namespace FENREVIA.Ofertas.Negocio.Datos
{
    /// <summary>
    /// Extends Repositorio&lt;Oferta&gt; with line, price and procedure-based operations; Anadir
    /// and Modificar are overridden to control how related entities get tracked.
    /// </summary>
    public class OfertaRepositorio : Repositorio<Oferta>
    {
        /// <summary>
        /// Takes the typed context, so the cast in ContextoOferta is expected to succeed.
        /// </summary>
        public OfertaRepositorio(OfertasEntities context)
            : base(context)
        {
        }

        /// <summary>
        /// Typed view of the base Contexto; the as cast yields null instead of throwing if the
        /// context is of another type.
        /// </summary>
        public OfertasEntities ContextoOferta
        {
            get
            {
                return Contexto as OfertasEntities;
            }
        }

        /// <summary>
        /// Runs SP_InterfaseM3_GuardarOferta for one offer on its own connection and discards any
        /// result; edits staged in the context are not visible to the procedure until saved.
        /// </summary>
        internal void IntegrarOfertaM3(int idOferta)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(this.Contexto.Database.Connection.ConnectionString))
            using (NpgsqlCommand command = connection.CreateCommand())
            {
                command.CommandText = "SP_InterfaseM3_GuardarOferta";
                // CommandTimeout is in seconds, so the procedure gets a very long run before the
                // command gives up.
                command.CommandTimeout = 60000;
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@idOferta", NpgsqlDbType.Integer).Value = idOferta;

                connection.Open();

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Add would also mark a reachable, untracked Negocio as Added; resetting it to Unchanged
        /// links the existing business instead of queuing an insert of it.
        /// </summary>
        public override void Anadir(Oferta entity)
        {
            this.ContextoOferta.Ofertas.Add(entity);
            if (entity.Negocio != null)
            {
                this.ContextoOferta.Entry(entity.Negocio).State = System.Data.Entity.EntityState.Unchanged;
            }
        }


        /// <summary>
        /// Searches offers through SP_ConsultaOfertas and returns a new list, empty when no row
        /// matches; null text filters reach the procedure as DBNull, while the two flags are always
        /// sent.
        /// </summary>
        public List<DatosOferta> FiltrarOfertas(int negocio, DateTime fechaDesde, DateTime fechaHasta, string descripcion,
                                             string representante, string cliente, string asistente, string articulo, bool ofertasImpresas,
                                             bool ofertasHistoricas)
        {
            List<DatosOferta> ofertas = new List<DatosOferta>();

            // Its own connection, built from the context's connection string, so disposing it
            // leaves the context's connection alone.
            using (NpgsqlConnection connection = new NpgsqlConnection(this.Contexto.Database.Connection.ConnectionString))
            {
                NpgsqlCommand command = connection.CreateCommand();
                command.CommandText = "SP_ConsultaOfertas";
                command.CommandTimeout = 60000;
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@negocio", NpgsqlDbType.Integer).Value = negocio;
                // Only the date part is sent, so a time of 15:40 becomes midnight of the same day
                // for both bounds.
                command.Parameters.Add("@fechaDesde", NpgsqlDbType.Timestamp).Value = fechaDesde.Date;
                command.Parameters.Add("@fechaHasta", NpgsqlDbType.Timestamp).Value = fechaHasta.Date;
                // A null filter is sent as DBNull rather than an empty string, so the procedure
                // can tell a missing filter from an empty one.
                command.Parameters.Add("@descripcion", NpgsqlDbType.Varchar, 100).Value = (object)descripcion ?? DBNull.Value;
                command.Parameters.Add("@representante", NpgsqlDbType.Varchar, 15).Value = (object)representante ?? DBNull.Value;
                command.Parameters.Add("@cliente", NpgsqlDbType.Varchar, 15).Value = (object)cliente ?? DBNull.Value;
                command.Parameters.Add("@asistente", NpgsqlDbType.Varchar, 15).Value = (object)asistente ?? DBNull.Value;
                command.Parameters.Add("@articulo", NpgsqlDbType.Varchar, 15).Value = (object)articulo ?? DBNull.Value;
                command.Parameters.Add("@impresa", NpgsqlDbType.Boolean).Value = ofertasImpresas;
                command.Parameters.Add("@historicas", NpgsqlDbType.Boolean).Value = ofertasHistoricas;

                connection.Open();

                // Each row becomes one DatosOferta; nullable ids and dates map to null, nullable
                // text to an empty string.
                NpgsqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    DatosOferta oferta = new DatosOferta();
                    oferta.IdOferta = Convert.ToInt32(reader["IdOferta"]);
                    // DBNull becomes a null int? rather than 0, keeping offers without an origin
                    // distinct from a real id.
                    oferta.IdOfertaOrigen = reader["IdOfertaOrigen"] == DBNull.Value ? null : (int?)Convert.ToInt32(reader["IdOfertaOrigen"]);
                    oferta.NumeroVersion = Convert.ToInt32(reader["NumeroVersion"]);
                    oferta.DescripcionOferta = reader["DescripcionOferta"] != DBNull.Value ? reader["DescripcionOferta"].ToString() : string.Empty;
                    oferta.Negocio = reader["DescripcionNegocio"] != DBNull.Value ? reader["DescripcionNegocio"].ToString() : string.Empty;
                    // No DBNull check here; a DBNull value would still come out as an empty
                    // string, because DBNull.ToString returns one.
                    oferta.IdCliente = reader["IdCliente"].ToString();
                    oferta.DescripcionCliente = reader["NombreCliente"] != DBNull.Value ? reader["NombreCliente"].ToString() : string.Empty;
                    oferta.Fecha = Convert.ToDateTime(reader["Fecha"]);
                    oferta.FechaImpresion = reader["FechaImpresion"] == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(reader["FechaImpresion"]);
                    oferta.DescripcionRepresentante = reader["NombreRepresentante"] != DBNull.Value ? reader["NombreRepresentante"].ToString() : string.Empty;
                    oferta.DescripcionResponsable = reader["NombreResponsable"] != DBNull.Value ? reader["NombreResponsable"].ToString() : string.Empty;
                    oferta.DescripcionAsistente = reader["NombreAsistente"] != DBNull.Value ? reader["NombreAsistente"].ToString() : string.Empty;
                    oferta.Articulos = reader["Articulos"] != DBNull.Value ? reader["Articulos"].ToString() : string.Empty;
                    // The value is turned into text and parsed, so it must render as True or False
                    // in any case; a DBNull would give an empty string, and Convert.ToBoolean
                    // throws FormatException on that.
                    oferta.IntegradaM3 = Convert.ToBoolean(reader["IntegradaM3"].ToString());

                    ofertas.Add(oferta);
                }
                reader.Close();
            }

            return ofertas;
        }

        /// <summary>
        /// Makes a historical copy of an offer. The tracked offer, its lines and their
        /// OfertaLineaPrecios are set to Added, so on save they are queued as inserts rather than
        /// updates of the loaded rows.
        /// </summary>
        internal void GuardarHistorico(int idOferta)
        {
            // FirstOrDefault gives null for an unknown id, and the next assignment then throws
            // NullReferenceException.
            Oferta oferta = this.ContextoOferta.Ofertas.Where(o => o.IdOferta == idOferta).Include(o => o.OfertaLineas.Select(l => l.OfertaLineaPrecios)).FirstOrDefault();
            // The copy points back at the source; SeleccionarLineasCambiosVersionAnterior finds
            // previous versions through this IdOfertaOrigen.
            oferta.IdOfertaOrigen = idOferta;
            oferta.FechaCreacion = DateTime.Now;
            // Environment.UserName is the account running the process.
            oferta.UsuarioCreacion = Environment.UserName;
            oferta.FechaModificacion = DateTime.Now;
            oferta.UsuarioModificacion = Environment.UserName;

            this.ContextoOferta.Ofertas.Add(oferta);
            // Add does not change children that are already tracked, so each loaded line and price
            // is set to Added explicitly to be copied too.
            foreach (OfertaLinea linea in oferta.OfertaLineas)
            {
                this.ContextoOferta.Entry(linea).State = System.Data.Entity.EntityState.Added;
                foreach (OfertaLineaPrecio precio in linea.OfertaLineaPrecios)
                {
                    this.ContextoOferta.Entry(precio).State = System.Data.Entity.EntityState.Added;
                }
            }
        }

        /// <summary>
        /// Lists offers that carry an article for a client via SP_ConsultaArticuloOfertadoCliente;
        /// only id, description, client, creation date and article are filled, and the other
        /// DatosOferta fields keep their defaults.
        /// </summary>
        public List<DatosOferta> FiltrarArticuloOfertadoCliente(string idArticulo, string idCliente)
        {
            List<DatosOferta> ofertas = new List<DatosOferta>();

            using (NpgsqlConnection connection = new NpgsqlConnection(this.Contexto.Database.Connection.ConnectionString))
            {
                NpgsqlCommand command = connection.CreateCommand();
                command.CommandText = "SP_ConsultaArticuloOfertadoCliente";
                command.CommandTimeout = 60000;
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@IdArticulo", NpgsqlDbType.Varchar).Value = (object)idArticulo ?? DBNull.Value;
                command.Parameters.Add("@IdCliente", NpgsqlDbType.Varchar).Value = (object)idCliente ?? DBNull.Value;

                connection.Open();

                NpgsqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    DatosOferta oferta = new DatosOferta();
                    oferta.IdOferta = Convert.ToInt32(reader["IdOferta"]);
                    // A DBNull value still ends up as an empty string here, because
                    // DBNull.ToString returns one.
                    oferta.DescripcionOferta = reader["Descripcion"] != null ? reader["Descripcion"].ToString() : string.Empty;
                    oferta.IdCliente = reader["IdCliente"] != null ? reader["IdCliente"].ToString() : string.Empty;
                    oferta.Fecha = Convert.ToDateTime(reader["FechaCreacion"]);
                    oferta.Articulos = reader["IdArticulo"] != null ? reader["IdArticulo"].ToString() : string.Empty;

                    ofertas.Add(oferta);
                }
                reader.Close();
            }

            return ofertas;
        }

        /// <summary>
        /// Loads the line with both price collections so they can be removed with it; an unknown id
        /// does nothing, and SingleOrDefault throws if more than one line matched.
        /// </summary>
        internal void EliminarLinea(Int32 idOfertaLinea)
        {
            OfertaLinea linea = this.ContextoOferta.OfertaLineas.Include(l => l.OfertaLineaPrecios).Include(l => l.OfertaLineaPrecioCalculados).Where(l => l.IdOfertaLinea == idOfertaLinea).SingleOrDefault();
            if (linea != null)
            {
                // Eliminamos los precios
                this.ContextoOferta.OfertaLineaPrecios.RemoveRange(linea.OfertaLineaPrecios);
                
                // Eliminamos los precios calculados
                this.ContextoOferta.OfertaLineaPrecioCalculadoes.RemoveRange(linea.OfertaLineaPrecioCalculados);

                // Eliminamos la linea
                this.ContextoOferta.OfertaLineas.Remove(linea);
            }
        }

        /// <summary>
        /// Returns the line with its offer, that offer's business and both price collections, or
        /// null when no line has the id.
        /// </summary>
        internal OfertaLinea ObtenerLinea(Int32 idOfertaLinea)
        {
            return this.ContextoOferta.OfertaLineas.Include(l => l.Oferta.Negocio).Include(l => l.OfertaLineaPrecios).Include(l => l.OfertaLineaPrecioCalculados).Where(l => l.IdOfertaLinea == idOfertaLinea).FirstOrDefault();
        }

        /// <summary>
        /// Returns null when the line has no price for that scale.
        /// </summary>
        internal OfertaLineaPrecio ObtenerLineaPrecio(Int32 idOfertaLinea, Int16 idEscaladoKg)
        {
            return this.ContextoOferta.OfertaLineaPrecios.Where(p => p.IdOfertaLinea == idOfertaLinea && p.IdEscaladoKg == idEscaladoKg).FirstOrDefault();
        }

        /// <summary>
        /// The predicate is a Func, not an Expression, so Where runs in memory: every line and its
        /// prices are loaded from the database before filtering.
        /// </summary>
        internal IEnumerable<OfertaLinea> SeleccionarLineas(Func<OfertaLinea, bool> predicate)
        {
            return this.ContextoOferta.OfertaLineas.Include(l => l.OfertaLineaPrecios).Where(predicate).ToList();
        }

        /// <summary>
        /// Replaces a line's price sets wholesale: stored rows for the line are deleted, the
        /// supplied collections are added, and the line is attached as Modified so every column is
        /// updated.
        /// </summary>
        internal void ModificarLinea(OfertaLinea linea)
        {
            // The line's offer is taken off the graph, as Modificar(Oferta) does with the lines, so
            // adding the prices does not also add the offer and its business.
            linea.Oferta = null;
            // ToList runs the query so the stored rows are tracked and can be passed to
            // RemoveRange.
            this.ContextoOferta.OfertaLineaPrecios.RemoveRange(this.ContextoOferta.OfertaLineaPrecios.Where(p => p.IdOfertaLinea == linea.IdOfertaLinea).ToList());
            // With a null collection nothing is added, so the line ends up with no scaled prices.
            if (linea.OfertaLineaPrecios != null)
            {
                this.ContextoOferta.OfertaLineaPrecios.AddRange(linea.OfertaLineaPrecios);
            }

            this.ContextoOferta.OfertaLineaPrecioCalculadoes.RemoveRange(this.ContextoOferta.OfertaLineaPrecioCalculadoes.Where(p => p.IdOfertaLinea == linea.IdOfertaLinea).ToList());
            if (linea.OfertaLineaPrecioCalculados != null)
            {
                this.ContextoOferta.OfertaLineaPrecioCalculadoes.AddRange(linea.OfertaLineaPrecioCalculados);
            }

            // The prices were added first, so Attach leaves them as Added and only brings the line
            // in as Unchanged before it is set to Modified.
            this.ContextoOferta.OfertaLineas.Attach(linea);
            this.ContextoOferta.Entry(linea).State = EntityState.Modified;
        }

        /// <summary>
        /// Returns ids of the offer's lines modified after its latest copy, the copy with the
        /// highest NumeroVersion whose IdOfertaOrigen is this offer; with no copy, an empty list.
        /// </summary>
        internal List<int> SeleccionarLineasCambiosVersionAnterior(int idOferta)
        {
            var ofertaAnterior = this.ContextoOferta.Ofertas.Where(o => o.IdOfertaOrigen == idOferta).OrderByDescending(o => o.NumeroVersion).FirstOrDefault();
            if (ofertaAnterior != null)
            {
                // Copies v1 at 10:00 and v2 at 12:00 compare against 12:00, the copy's
                // FechaModificacion; the comparison is strict, so a line modified exactly at 12:00
                // is not reported.
                return this.ContextoOferta.OfertaLineas.Where(l => l.IdOferta == idOferta && l.FechaModificacion > ofertaAnterior.FechaModificacion).Select(l => l.IdOfertaLinea).ToList();
            }
            return new List<int>();
        }

        /// <summary>
        /// Multiplies every money value of the offer's lines by factorConversion on the tracked
        /// entities; the change persists only when the context is saved.
        /// </summary>
        internal void CambioDivisa(int idOferta, decimal factorConversion)
        {
            // Aqui aplicaremos el factor de conversion a todas las lineas
            var lineas = this.ContextoOferta.OfertaLineas.Include(l => l.OfertaLineaPrecios).Include(l => l.OfertaLineaPrecioCalculados).Where(l => l.IdOferta == idOferta).ToList();

            // With a factor of 1.1, a scaled price of 20 becomes 22 and an ImporteEstimado of 500
            // becomes 550; calling the method twice applies the factor twice.
            lineas.ForEach(l =>
            {
                // Aplicar cambio a precio unico
                if (l.EsPrecioUnico)
                    l.PrecioUnico = l.PrecioUnico.Value * factorConversion;

                // Aplicar cambio a precios escalados
                l.OfertaLineaPrecios.ToList().ForEach(p => p.Valor = p.Valor * factorConversion);

                // Aplicar cambio a precios calculados
                l.OfertaLineaPrecioCalculados.ToList().ForEach(p => p.Valor = p.Valor * factorConversion);

                // Aplicar cambio a campos calculados de la linea
                l.ImporteEstimado = l.ImporteEstimado * factorConversion;
                l.VAEstimado = l.VAEstimado * factorConversion;
                l.CosteMaterial = l.CosteMaterial * factorConversion;
            });
        }

        /// <summary>
        /// Reads per-article scaled tariff prices for an offer via
        /// SP_InterfaseM3_ObtenerPreciosTarifa, one PrecioEscaladoTarifa per row.
        /// </summary>
        internal List<PrecioEscaladoTarifa> ObtenerPreciosTarifaLineas(int idOferta)
        {
            List<PrecioEscaladoTarifa> resultado = new List<PrecioEscaladoTarifa>();

            using (NpgsqlConnection connection = new NpgsqlConnection(this.Contexto.Database.Connection.ConnectionString))
            {
                NpgsqlCommand command = connection.CreateCommand();
                command.CommandText = "SP_InterfaseM3_ObtenerPreciosTarifa";
                command.CommandTimeout = 60000;
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@idOferta", NpgsqlDbType.Integer).Value = idOferta;

                connection.Open();

                NpgsqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    PrecioEscaladoTarifa precio = new PrecioEscaladoTarifa();
                    precio.Articulo = reader["Articulo"].ToString();
                    // Convert.ToInt16 throws OverflowException outside -32768 to 32767, and a
                    // DBNull here or in Valor throws InvalidCastException.
                    precio.EscaladoKg = Convert.ToInt16(reader["EscaladoKg"]);
                    precio.Valor = Convert.ToDecimal(reader["Valor"]);

                    resultado.Add(precio);
                }
                reader.Close();
            }

            return resultado;
        }

        /// <summary>
        /// Queues a new line; its offer and that offer's business are reset to Unchanged so Add
        /// does not also queue them as inserts, as Anadir does for the business.
        /// </summary>
        internal void AnadirLinea(OfertaLinea linea)
        {
            this.ContextoOferta.OfertaLineas.Add(linea);
            if (linea.Oferta != null)
            {
                this.ContextoOferta.Entry(linea.Oferta).State = System.Data.Entity.EntityState.Unchanged;
                if (linea.Oferta.Negocio != null)
                {
                    this.ContextoOferta.Entry(linea.Oferta.Negocio).State = System.Data.Entity.EntityState.Unchanged;
                }
            }
        }

        /// <summary>
        /// Deletes an offer and its tree child-first: calculated and scaled prices, lines, excluded
        /// clients, then the offer itself; an unknown id does nothing.
        /// </summary>
        public void EliminarOferta(Int32 idOferta)
        {
            Oferta oferta = this.ContextoOferta.Ofertas.Include(o => o.OfertaLineas.Select(l => l.OfertaLineaPrecios)).Include(o => o.OfertaLineas.Select(l => l.OfertaLineaPrecioCalculados)).Include(o => o.ClientesExcluidos).Where(o => o.IdOferta == idOferta).FirstOrDefault();
            if (oferta != null)
            {
                // Eliminamos los escalados de las lineas
                foreach (OfertaLinea ofertaLinea in oferta.OfertaLineas)
                {
                    // ToList copies each collection first, since removing entities can change the
                    // navigation collections while they are being read.
                    this.ContextoOferta.OfertaLineaPrecioCalculadoes.RemoveRange(ofertaLinea.OfertaLineaPrecioCalculados.ToList());
                    this.ContextoOferta.OfertaLineaPrecios.RemoveRange(ofertaLinea.OfertaLineaPrecios.ToList());
                }

                // Eliminamos las lineas
                this.ContextoOferta.OfertaLineas.RemoveRange(oferta.OfertaLineas.ToList());

                // Eliminamos los clientes excluidos
                this.ContextoOferta.OfertaClienteExcluidoes.RemoveRange(oferta.ClientesExcluidos.ToList());

                // Eliminamos la oferta
                this.ContextoOferta.Ofertas.Remove(oferta);
            }
        }

        /// <summary>
        /// Asks SP_InterfaseM3_ValidarFechasVigencia whether the period clashes for the client,
        /// currency and SPOT flag; full timestamps are sent, unlike the date-only bounds in
        /// FiltrarOfertas.
        /// </summary>
        internal bool ValidarFechasVigencia(DateTime fechaInicio, DateTime fechaFin, string idCliente, string moneda, bool esSPOT)
        {
            bool existeConflicto = false;
            using (NpgsqlConnection connection = new NpgsqlConnection(this.Contexto.Database.Connection.ConnectionString))
            {
                NpgsqlCommand command = connection.CreateCommand();
                command.CommandText = "SP_InterfaseM3_ValidarFechasVigencia";
                command.CommandTimeout = 60000;
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@fechaInicio", NpgsqlDbType.Timestamp).Value = fechaInicio;
                command.Parameters.Add("@fechaFin", NpgsqlDbType.Timestamp).Value = fechaFin;
                command.Parameters.Add("@idCliente", NpgsqlDbType.Varchar, 15).Value = (object)idCliente ?? DBNull.Value;
                // A null idCliente goes as DBNull but a null moneda as an empty string, so the two
                // missing values reach the procedure differently.
                command.Parameters.Add("@moneda", NpgsqlDbType.Varchar).Value = moneda ?? string.Empty;
                command.Parameters.Add("@esSPOT", NpgsqlDbType.Boolean).Value = esSPOT;

                connection.Open();
                NpgsqlDataReader reader = command.ExecuteReader();
                // Only the first row is read, since its existence alone is the answer.
                if (reader.Read())
                {
                    existeConflicto = true;
                }

                reader.Close();
            }

            // The procedure returns rows only when a clashing validity period exists, so any row
            // read means the dates are invalid: true means no overlap was found.
            return !existeConflicto;
        }

        /// <summary>
        /// Updates only the offer's own columns: clearing OfertaLineas keeps Attach from tracking
        /// the lines and Modified from touching them. The caller's entity loses its line list, and
        /// line changes go through ModificarLinea.
        /// </summary>
        public override void Modificar(Oferta entity)
        {
            if (entity.OfertaLineas != null)
            {
                entity.OfertaLineas = null;
            }
            this.ContextoOferta.Ofertas.Attach(entity);
            this.ContextoOferta.Entry(entity).State = EntityState.Modified;
        }


        /// <summary>
        /// Queues a single price insert.
        /// </summary>
        internal void AnadirLineaPrecio(OfertaLineaPrecio entity)
        {
            this.ContextoOferta.OfertaLineaPrecios.Add(entity);
        }
        /// <summary>
        /// Queues a single price delete; Remove throws InvalidOperationException if the entity is
        /// not tracked by this context.
        /// </summary>
        internal void EliminarLineaPrecio(OfertaLineaPrecio entity)
        {
            this.ContextoOferta.OfertaLineaPrecios.Remove(entity);
        }
    }
}
