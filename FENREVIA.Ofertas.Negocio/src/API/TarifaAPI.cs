/*
 * Loads tariff and VA comparison tables through TarifaDataProvider, each under its own short-lived
 * OfertasEntities context, then enriches the rows in memory and filters them. Rows get costs from
 * CalculadoraCoste or ArticuloSharedAPI, commercial descriptions, and flags or difference columns.
 * AnadirColumnasVA lays a table out with each scale price followed by its VA column, fills missing
 * costs and computes the VA values, and IncrementarPrecios reads prices at that same two-column
 * stride. The VA comparison instead steps by three: price, VA at the current cost and VA at the
 * initial cost. A saved price increase is printed through InformeManager and, when configuration
 * allows, e-mailed in the background.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using FENREVIA.Ofertas.Negocio.Datos;
using FENREVIA.Ofertas.Negocio.Informes;
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Shared.Common;
using FENREVIA.Shared.Common.Data;
using FENREVIA.Shared.Negocio.API;
using FENREVIA.Shared.Negocio.Dominio;
using System.Threading.Tasks;
using System.Net.Mail;

namespace FENREVIA.Ofertas.Negocio.API
{
    public class TarifaAPI
    {
        /// <summary>
        /// Passed unchanged to every CalcularCosteMaterial call in this class, both in the VA
        /// comparison and when filling missing costs.
        /// </summary>
        private const decimal MermaCosteComparativaVA = 0.05m;
        /// <summary>
        /// Column index of the first tariff price in the VA comparison table; from there, columns
        /// come in groups of three: price, VA at the current cost and VA at the initial cost.
        /// </summary>
        private const int PrimeraColumnaPrecioTarifaComparativaVA = 21;
        /// <summary>
        /// Cost-type code passed, with the literal "FAB", to each CalcularCosteMaterial call here.
        /// </summary>
        private const string TipoCosteComparativaVA = "4";

        /// <summary>
        /// Returns the tariff rows for the filter, with costs, descriptions and the NoAplica flag
        /// recalculated in memory; the provider and its context are disposed before that step, so
        /// it works only on the loaded table.
        /// </summary>
        public DataTable ConsultarTarifas(FiltroConsultaTarifas filtro)
        {
            DataTable dt = null;

            // Cargar datos de la tarifa
            using (TarifaDataProvider provider = new TarifaDataProvider(new OfertasEntities()))
            {
                dt = provider.ConsultarTarifas(filtro);
            }

            // Cálculo de coste actual, descripción, no aplican
            dt = CalcularInfoArticuloExtraConsultaTarifas(dt, filtro.VerCoste, filtro.VerHistorico);

            // Se eliminan las filas NoAplica
            if (filtro.VerSoloTarifasAplica && dt.Rows.Count > 0)
            {
                // Copies the rows whose NoAplica is false into a new table with the same columns;
                // the Count guard skips this when the query returned nothing.
                dt = dt.AsEnumerable().Where(r => !r.Field<bool>("NoAplica")).CopyToDataTable();
            }

            return dt;
        }

        /// <summary>
        /// Passes every argument unchanged to InformeManager.ImprimirTarifas; the table must
        /// already hold the values calculated by ConsultarTarifas.
        /// </summary>
        public void ImprimirConsultaTarifa(DataTable dtTarifas, int columnaPrimerEscaladoKg,
            FiltroConsultaTarifas filtro, string filename, bool verCabecera, bool agruparClienteFinal, 
            string idioma)
        {
            InformeManager informes = new InformeManager();
            informes.ImprimirTarifas(dtTarifas, columnaPrimerEscaladoKg, filtro, filename, verCabecera, 
                agruparClienteFinal, idioma);
        }

        /// <summary>
        /// Cache entry per article: the cost, which is null when costs were not requested, and the
        /// resolved commercial description.
        /// </summary>
        public class InfoArticuloExtraConsultaTarifas
        {
            public decimal? Coste { get; set; }
            public string DescripcionComercial { get; set; }
        }

        /// <summary>
        /// Fills Coste, ArticuloDescripcion and NoAplica on each row in place and returns the same
        /// table. ArticuloSharedAPI is queried at most once per IdArticulo; later rows of that
        /// article reuse the cached cost and description, even if their group columns differ from
        /// the first row's.
        /// </summary>
        private DataTable CalcularInfoArticuloExtraConsultaTarifas(DataTable dt, bool verCoste, bool verHistorico)
        {
            Dictionary<string, InfoArticuloExtraConsultaTarifas> cacheInfoArticuloExtra = new Dictionary<string, InfoArticuloExtraConsultaTarifas>();
            ArticuloSharedAPI articuloAPI = new ArticuloSharedAPI();
            string articulo, articuloInterno, descripcionComercial, descripcionArticuloCliente;
            decimal? coste;
            short planta;
            string tecnologo;

            foreach (DataRow row in dt.Rows)
            {
                articulo = row["IdArticulo"].ToString();
                articuloInterno = row["ArticuloInterno"].ToString();
                descripcionComercial = row["ArticuloDescripcion"].ToString();
                descripcionArticuloCliente = row["ArticuloClienteDescripcion"].ToString();
                coste = null;
                // Default plant, replaced only when costs are requested and then used only for the
                // cost lookup.
                planta = 1;

                // Se consultó anteriormente, no repetir la consulta
                if (cacheInfoArticuloExtra.ContainsKey(articulo))
                {
                    coste = cacheInfoArticuloExtra[articulo].Coste;
                    descripcionComercial = cacheInfoArticuloExtra[articulo].DescripcionComercial;
                }
                else
                {
                    // Artículo interno
                    if (string.IsNullOrEmpty(articuloInterno))
                    {
                        // Rows without an internal article use their own IdArticulo for the cost
                        // and name lookups; the cache key stays IdArticulo either way.
                        articuloInterno = articulo;
                    }

                    // Coste
                    if (verCoste)
                    {
                        // Planta
                        planta = articuloAPI.ObtenerPlanta(articuloInterno);
                        // Coste
                        tecnologo = null;
                        // The cost comes from the plant found for the internal article; when
                        // verCoste is false it stays null.
                        coste = articuloAPI.CosteMateriales(articuloInterno, planta, out tecnologo);
                    }

                    // Descripción comercial
                    descripcionComercial = articuloAPI.NombreComercial(
                            articuloInterno,
                            row["GrupoTecnologico"].ToString(),
                            row["SubgrupoTecnologico"].ToString(),
                            row["GrupoProducto"].ToString(),
                            descripcionComercial);

                    // Guardar en cache
                    cacheInfoArticuloExtra.Add(articulo, new InfoArticuloExtraConsultaTarifas()
                        { 
                            Coste = coste, 
                            DescripcionComercial = descripcionComercial
                        });
                }

                // A null cost leaves the Coste value loaded from the database as it was.
                if (coste.HasValue)
                {
                    row["Coste"] = coste;
                }
                // The customer's own description wins whenever it has non-blank text; otherwise
                // the commercial name is shown.
                row["ArticuloDescripcion"] = string.IsNullOrWhiteSpace(descripcionArticuloCliente) ?
                    descripcionComercial : descripcionArticuloCliente;
                // With verHistorico set, every row applies. Otherwise a Tarifa row is hidden by
                // any row of another type, and an Oferta row by an OfertaSPOT row, with the same
                // IdArticulo, Cliente and Moneda. For example, a Tarifa row and an Oferta row for
                // article A, customer C and EUR mark the Tarifa row NoAplica and keep the Oferta
                // row. Each row scans the whole table, so the work grows with the square of the
                // row count.
                row["NoAplica"] = !verHistorico && (
                    (
                        row.Field<string>("TipoTarifa") == TipoTarifa.Tarifa &&
                        dt.AsEnumerable().Any(p =>
                            p.Field<string>("TipoTarifa") != TipoTarifa.Tarifa &&
                            p.Field<string>("IdArticulo") == row.Field<string>("IdArticulo") &&
                            p.Field<string>("Cliente") == row.Field<string>("Cliente") &&
                            // IQAPdev-25
                            p.Field<string>("Moneda") == row.Field<string>("Moneda"))
                    )
                    ||
                    (
                        row.Field<string>("TipoTarifa") == TipoTarifa.Oferta &&
                        dt.AsEnumerable().Any(p =>
                            p.Field<string>("TipoTarifa") == TipoTarifa.OfertaSPOT &&
                            p.Field<string>("IdArticulo") == row.Field<string>("IdArticulo") &&
                            p.Field<string>("Cliente") == row.Field<string>("Cliente") &&
                            // IQAPdev-25
                            p.Field<string>("Moneda") == row.Field<string>("Moneda"))
                    ));
            }

            return dt;
        }

        /// <summary>
        /// Loads the comparison rows and computes costs, VA columns and the two difference columns
        /// for each row, then narrows the table to the rows chosen by filtro.VerSeleccionado.
        /// </summary>
        public DataTable ConsultarComparativaVA(FiltroConsultaComparativaVA filtro)
        {
            DataTable dt = null;

            // Cargar datos de la tarifa
            using (TarifaDataProvider provider = new TarifaDataProvider(new OfertasEntities()))
            {
                dt = provider.ConsultarComparativaVA(filtro);
            }

            dt = CalcularInfoConsultaComparativaVA(dt, filtro.Fecha, filtro.VerSeleccionado, filtro.VerCantidadVA);

            // The filter step runs only when there are rows; an empty table is returned as loaded.
            if (dt.Rows.Count > 0)
            {
                dt = FiltrarInfoConsultaComparativaVA(filtro, dt);

            }

            return dt;
        }

        private DataTable FiltrarInfoConsultaComparativaVA(FiltroConsultaComparativaVA filtro, DataTable dt)
        {
            EnumerableRowCollection<DataRow> drsDes = null;
            switch (filtro.VerSeleccionado)
            {
                case (short)VerComparativaVA.DiferenciaEuroKg:
                    drsDes =
                        from r in dt.AsEnumerable()
                        where r.Field<decimal>("DiferenciaMaximaEurKg") > filtro.DiferenciaEurKgImportante
                        select r;
                    break;
                case (short)VerComparativaVA.DiferenciaEuroKgNegativa:
                    drsDes =
                        from r in dt.AsEnumerable()
                        where r.Field<decimal>("DiferenciaMaximaEurKg") < -filtro.DiferenciaEurKgImportante
                        select r;
                    break;
                case (short)VerComparativaVA.DiferenciaVA:
                    drsDes =
                        from r in dt.AsEnumerable()
                        where r.Field<decimal>("DiferenciaMaximaVA") > filtro.DiferenciaVAImportante
                        select r;
                    break;
                case (short)VerComparativaVA.DiferenciaVANegativa:
                    drsDes =
                        from r in dt.AsEnumerable()
                        where r.Field<decimal>("DiferenciaMaximaVA") < -filtro.DiferenciaVAImportante
                        select r;
                    break;
            }

            if (filtro.VerSeleccionado != (short)VerComparativaVA.Todos)
            {
                // When nothing matches, the rows are cleared instead of copied, so the caller
                // still gets the original columns.
                if (drsDes.Any())
                {
                    dt = drsDes.CopyToDataTable();
                }
                else
                {
                    // No se muestran datos
                    dt.Rows.Clear();
                }
            }

            return dt;
        }

        /// <summary>
        /// Runs the per-row calculation with one shared ArticuloSharedAPI and CalculadoraCoste,
        /// changes the rows in place and returns the same table.
        /// </summary>
        private DataTable CalcularInfoConsultaComparativaVA(DataTable dt, DateTime? fechaFiltro, 
            short verSeleccionado, bool verCantidadVA)
        {
            ArticuloSharedAPI apiArticulo = new ArticuloSharedAPI();
            CalculadoraCoste calculadoraCoste = new CalculadoraCoste();

            // Costes + cálculo VA
            foreach (DataRow row in dt.Rows) // Sin using (dt[i] da error)
            {
                CalcularInfoConsultaComparativaVARow(fechaFiltro, verSeleccionado, verCantidadVA, apiArticulo, 
                    calculadoraCoste, row);
            }

            return dt;
        }

        /// <summary>
        /// Fills one comparison row in order: the description, the current cost (at the present
        /// moment) and the initial cost. It then computes the VA at both costs for each price,
        /// tracks the largest VA change, and ends with the cost delta.
        /// </summary>
        private static void CalcularInfoConsultaComparativaVARow(DateTime? fechaFiltro, short verSeleccionado, 
            bool verCantidadVA, ArticuloSharedAPI apiArticulo, CalculadoraCoste calculadoraCoste, DataRow row)
        {
            string articulo, articuloInterno, descripcionComercial, descripcionArticuloCliente;
            DateTime fechaInicio;
            decimal? coste, costeInicial;
            decimal diferencia, diferenciaMaxima;
            decimal? vActual, vInicial;

            articulo = row["IdArticulo"].ToString();
            articuloInterno = row["ArticuloInterno"].ToString();
            descripcionComercial = row["ArticuloDescripcion"].ToString();
            descripcionArticuloCliente = row["ArticuloClienteDescripcion"].ToString();
            // A filter date, when given, replaces each row's own FechaInicio as the date of the
            // initial cost.
            fechaInicio = fechaFiltro ?? (DateTime)row["FechaInicio"];
            coste = null;
            costeInicial = null;
            diferencia = 0.0m;
            diferenciaMaxima = 0.0m;

            // Artículo interno
            if (string.IsNullOrEmpty(articuloInterno))
            {
                articuloInterno = articulo;
            }

            // Description precedence matches the tariff query: a non-blank customer description
            // first, otherwise the commercial name.
            descripcionComercial = apiArticulo.NombreComercial(articuloInterno, row["GrupoTecnologico"].ToString(), 
                row["SubgrupoTecnologico"].ToString(), row["GrupoProducto"].ToString(), 
                descripcionComercial);
            row["ArticuloDescripcion"] = string.IsNullOrWhiteSpace(descripcionArticuloCliente) ?
                    descripcionComercial : descripcionArticuloCliente;

            // Coste actual y coste inicial
            coste = calculadoraCoste.CalcularCosteMaterial(articuloInterno, 
                TipoCosteComparativaVA, "FAB", DateTime.Now, true, MermaCosteComparativaVA);
            // Uses the same article, cost type and MermaCosteComparativaVA as the current cost;
            // only the date differs, so the two costs can be compared.
            costeInicial = calculadoraCoste.CalcularCosteMaterial(articuloInterno,
                TipoCosteComparativaVA, "FAB", fechaInicio, true, MermaCosteComparativaVA);
            // Costs are stored through DbHelper.ToADOParameterValue, the same conversion used for
            // the VA cells below.
            row["Coste"] = DbHelper.ToADOParameterValue(coste, false);
            row["CosteInicial"] = DbHelper.ToADOParameterValue(costeInicial, false);

            // VA
            for (int i = PrimeraColumnaPrecioTarifaComparativaVA; i < row.ItemArray.Length; i += 3)
            {
                // An empty cell (DBNull or empty text) counts as no price; any other cell must
                // hold a boxed decimal for the cast to succeed.
                decimal? importeActual = string.IsNullOrEmpty(row[i].ToString()) ? (decimal?)null : (decimal?)row[i];
                vActual = calculadoraCoste.CalcularVA(importeActual, coste, false);
                vInicial = calculadoraCoste.CalcularVA(importeActual, costeInicial, false);

                diferencia = 0.0m;
                // For each scale the change is vInicial - vActual, and the change with the largest
                // magnitude is kept with its sign: changes of 0.2, -0.5 and 0.3 leave
                // diferenciaMaxima at -0.5. Scales with a missing VA do not count.
                if (vActual != null && vInicial != null)
                {
                    diferencia = vInicial.Value - vActual.Value;
                    if (Math.Abs(diferencia) > Math.Abs(diferenciaMaxima))
                    {
                        diferenciaMaxima = diferencia;
                    }
                }

                // The difference above is always taken with cantidadVA false. When verCantidadVA
                // is set, only the displayed VA cells are recomputed in that mode, so filtering on
                // DiferenciaMaximaVA is not affected.
                if (verCantidadVA)
                {
                    vActual = calculadoraCoste.CalcularVA(importeActual, coste, verCantidadVA);
                    vInicial = calculadoraCoste.CalcularVA(importeActual, costeInicial, verCantidadVA);
                }
                // Cell i+1 holds the VA at the current cost and cell i+2 the VA at the initial
                // cost, which is why the loop steps by three.
                row[i + 1] = DbHelper.ToADOParameterValue(vActual, false);
                row[i + 2] = DbHelper.ToADOParameterValue(vInicial, false);
            }

            // Diferencia actual y coste inicial (delta)
            diferencia = 0.0m;
            // DiferenciaMaximaEurKg is a single cost delta, costeInicial - coste: 1.20 then and
            // 1.05 now gives 0.15, which is positive when the cost has fallen. It stays 0 if
            // either cost is missing.
            if (coste != null && costeInicial != null)
            {
                diferencia = costeInicial.Value - coste.Value;
            }
            row["DiferenciaMaximaEurKg"] = diferencia;
            row["DiferenciaMaximaVA"] = diferenciaMaxima;
        }

        /// <summary>
        /// Turns a price table into an IncrementoPrecio with one article entry per row and one line
        /// per priced scale. It then saves the increase, applies it through the provider, prints
        /// the report and may mail it. Header data (customer group, customer, final customer,
        /// currency) are read only from the first row, so all rows are treated as sharing them.
        /// </summary>
        public void IncrementarPrecios(DataTable dtPrecios, FENREVIA.Shared.Negocio.Modelo.Cliente cliente, DateTime fechaInicio, DateTime fechaFin,
            int columnaPrimerEscalado, string filename, string idioma)
        {
            // An empty table is rejected before any row is read.
            if (dtPrecios != null && dtPrecios.Rows.Count == 0)
            {
                throw new ArgumentException("Tabla de precios vacía.");
            }

            string moneda = dtPrecios.Rows[0]["Moneda"].ToString();
            IncrementoPrecio incrementoPrecios = new IncrementoPrecio()
            {
                GrupoCliente = dtPrecios.Rows[0]["GrupoCliente"].ToString(),
                GrupoClienteDescripcion = dtPrecios.Rows[0]["GrupoClienteDescripcion"].ToString(),
                Cliente = dtPrecios.Rows[0]["Cliente"].ToString(),
                ClienteDescripcion = dtPrecios.Rows[0]["ClienteDescripcion"].ToString(),
                ClienteFinal = dtPrecios.Rows[0]["ClienteFinal"].ToString(),
                ClientFinalDescripcion = dtPrecios.Rows[0]["ClienteFinalDescripcion"].ToString(),
                NuevaFechaInicio = fechaInicio,
                NuevaFechaFin = fechaFin,
                Moneda = moneda,
                UsuarioCreacion = Environment.UserName,
                FechaCreacion = DateTime.Now,
                Articulos = new List<IncrementoPreciosArticulo>()
            };
            List<IncrementoPreciosLinea> lineasTotal = new List<IncrementoPreciosLinea>();

            foreach (DataRow row in dtPrecios.Rows)
            {
                List<IncrementoPreciosLinea> lineasArticulo = new List<IncrementoPreciosLinea>();
                // FechaInicio, FechaFin and Coste are cast directly, so each row needs non-null
                // values in them; CalcularColumnaCoste fills missing costs.
                IncrementoPreciosArticulo articulo = new IncrementoPreciosArticulo()
                {
                    IdArticulo = row["IdArticulo"].ToString(),
                    ArticuloDescripcion = row["ArticuloDescripcion"].ToString(),
                    FechaInicio = (DateTime)row["FechaInicio"],
                    FechaFin = (DateTime)row["FechaFin"],
                    Coste = (decimal)row["Coste"]
                };

                // Price and VA columns alternate, so stepping by two reads only prices. A column
                // counts as a scale only when its name parses as a short, which becomes
                // IdEscaladoKg; empty or non-numeric cells are skipped.
                for (int i = columnaPrimerEscalado; i < dtPrecios.Columns.Count; i += 2)
                {
                    decimal precio; short idEscaladoKg;
                    if (row[i] != DBNull.Value && decimal.TryParse(row[i].ToString(), out precio) &&
                        short.TryParse(dtPrecios.Columns[i].ColumnName, out idEscaladoKg))
                    {
                        lineasArticulo.Add(new IncrementoPreciosLinea()
                        {
                            IdArticulo = row["IdArticulo"].ToString(),
                            IdEscaladoKg = idEscaladoKg,
                            Precio = precio
                        });
                    }
                }
                // A row with no price in any scale column gets a base price of 0.
                articulo.PrecioBase = lineasArticulo.Select(p => p.Precio).DefaultIfEmpty().Max();
                incrementoPrecios.Articulos.Add(articulo);
                // The lines of all articles are gathered into one flat list for the header, next
                // to the per-article entries.
                lineasTotal.AddRange(lineasArticulo);
            }
            incrementoPrecios.Lineas = lineasTotal;

            using (TarifaDataProvider provider = new TarifaDataProvider(new OfertasEntities()))
            {
                // Both calls share one provider and context; IncrementarPrecios receives
                // IdIncrementoPrecios as it stands after GuardarIncrementarPrecios has run.
                provider.GuardarIncrementarPrecios(incrementoPrecios);
                provider.IncrementarPrecios(incrementoPrecios.IdIncrementoPrecios);
            }

            // Imprimir
            ImprimirIncrementoPrecios(dtPrecios, cliente, columnaPrimerEscalado, filename, idioma);
        }

        /// <summary>
        /// Reports whether ObtenerTarifasFuturas returns any rows for the customer, currency and
        /// date, and gives back the earliest start found among them; fechaInicioFutura is null when
        /// there are none.
        /// </summary>
        public bool ExisteTarifaFutura(string cliente, string moneda, DateTime fechaInicio,
            out DateTime? fechaInicioFutura)
        {
            fechaInicioFutura = null;

            DataTable tarifasFuturas;
            string fechaInicioMinima;

            using (TarifaDataProvider provider = new TarifaDataProvider(new OfertasEntities()))
            {
                tarifasFuturas = provider.ObtenerTarifasFuturas(cliente, moneda, fechaInicio);
                if (tarifasFuturas.Rows.Count > 0)
                {
                    // OJFVDT holds dates as yyyyMMdd numbers. Year, month and day digits run from
                    // most to least significant, so the numeric minimum is the earliest date,
                    // which is then parsed back with the invariant culture.
                    fechaInicioMinima = tarifasFuturas.AsEnumerable().Min(r =>
                        int.Parse(r["OJFVDT"].ToString())).ToString();
                    fechaInicioFutura = DateTime.ParseExact(fechaInicioMinima, "yyyyMMdd", CultureInfo.InvariantCulture);
                }
                else
                {
                    fechaInicioFutura = null;
                }
            }

            return tarifasFuturas.Rows.Count > 0;
        }

        /// <summary>
        /// Prints the report first, then reads the mail switches and the fallback assistant address
        /// from configuration on the calling thread.
        /// </summary>
        private void ImprimirIncrementoPrecios(DataTable dtPrecios, FENREVIA.Shared.Negocio.Modelo.Cliente cliente, int columnaPrimerEscaladoKg, string filename, string idioma)
        {
            InformeManager informes = new InformeManager();
            informes.ImprimirIncrementoPrecios(dtPrecios, cliente, columnaPrimerEscaladoKg, filename, idioma);

            bool enviarCorreo = ConfigurationHelper.GetBooleanConfiguration("EnviarMails");
            bool enviarCorreoAsistente = ConfigurationHelper.GetBooleanConfiguration("EnviarMailsAsistente");
            string mailAsistenteFake = ConfigurationHelper.GetStringConfiguration("MailAsistenteDummy");

            if (enviarCorreo)
            {
                // The mail goes out on a thread-pool task that is not awaited, so this method
                // returns as soon as the report is printed; the printed file is the only
                // attachment.
                Task.Run(() =>
                {
                    // Documentación adjunta a enviar
                    List<string> documentosAdjuntos = new List<string>
                            {
                                { filename }
                            };

                    // Destinatarios
                    string destinatarios = OfertasEmailHelper.ObtenerDestinatariosEnvio(
                        enviarCorreoAsistente, cliente.MailAsistente, mailAsistenteFake, cliente.IdRepresentante);

                    // Enviar notificación
                    EnviarNotificacion(destinatarios, documentosAdjuntos, cliente.Nombre);
                });
            }
        }

        /// <summary>
        /// Builds the title and body from the customer name and attachments, wraps the message in
        /// an e-mail channel for the Ofertas application and notifies through it. Disposing the
        /// MailMessage afterwards also releases its attachments.
        /// </summary>
        private void EnviarNotificacion(string destinatarios, List<string> documentosAdjuntos, string cliente)
        {
            NotificadorOferta notificador = new NotificadorOferta();

            IncrementoPrecioImprimirMensajeConstructor mensaje =
                new IncrementoPrecioImprimirMensajeConstructor(cliente, documentosAdjuntos);

            using (MailMessage notificacion = EmailExtensions.CrearMensajeEmail(
                destinatarios, null, null, mensaje.ObtenerTitulo(), mensaje.ObtenerMensaje(), documentosAdjuntos))
            {
                CanalNotificacionEmailServer canal = new CanalNotificacionEmailServer(
                    notificacion, Aplicaciones.Ofertas);
                notificador.Notificar(canal);
            }
        }

        /// <summary>
        /// Inserts a decimal column named after its price column plus "VA" right after each column
        /// from columnaPrimerEscaladoKg to the end. It then fills missing costs and computes the VA
        /// cells. offset counts the columns already inserted: with scales X and Y at columns 3 and
        /// 4 of five, XVA goes to 4, Y moves to 5 and YVA goes to 6.
        /// </summary>
        public void AnadirColumnasVA(DataTable dt, int columnaIdArticulo, int columnaIdArticuloInterno, int columnaCoste, int columnaPrimerEscaladoKg)
        {
            // Columna VA
            int offset = 0;
            // i keeps the original column count, so the columns added inside the loop do not
            // extend it.
            for (int i = dt.Columns.Count, j = columnaPrimerEscaladoKg; j < i; j++)
            {
                dt.Columns.Add(dt.Columns[j + offset].ColumnName + "VA", typeof(decimal)).SetOrdinal(j + (++offset));
            }

            // Costs must be filled before the VA step, because that step reads the same cost
            // column.
            CalcularColumnaCoste(dt, columnaIdArticulo, columnaIdArticuloInterno, columnaCoste);

            CalcularColumnasVA(dt, columnaCoste, columnaPrimerEscaladoKg, false);
        }

        /// <summary>
        /// Computes a cost only for rows whose cost cell is empty, using the internal article when
        /// present and otherwise IdArticulo, with the same current-date arguments as the VA
        /// comparison; rows that already have a cost keep it.
        /// </summary>
        public void CalcularColumnaCoste(DataTable dt, int columnaIdArticulo, int columnaIdArticuloInterno, int columnaCoste)
        {
            CalculadoraCoste calculadora = new CalculadoraCoste();
            decimal? coste;
            foreach (DataRow row in dt.Rows)
            {
                coste = string.IsNullOrEmpty(row[columnaCoste].ToString()) ? (decimal?)null : (decimal?)row[columnaCoste];
                // Sólo si falta el coste
                if (coste == null)
                {
                    // Artículo cruzado
                    string idArticulo = !string.IsNullOrEmpty(row[columnaIdArticuloInterno].ToString()) ?
                        row[columnaIdArticuloInterno].ToString() : row[columnaIdArticulo].ToString();
                    coste = calculadora.CalcularCosteMaterial(idArticulo, TipoCosteComparativaVA, "FAB", 
                        DateTime.Now, true, MermaCosteComparativaVA);
                    row[columnaCoste] = coste;
                }
            }
        }

        /// <summary>
        /// Writes the VA for each price into the next column, stepping by two to match the layout
        /// AnadirColumnasVA builds, so each column from columnaPrimerEscaladoKg on is read as part
        /// of a price/VA pair. A row without a cost still goes through CalcularVA, with a null
        /// cost.
        /// </summary>
        public void CalcularColumnasVA(DataTable dt, int columnaCoste, int columnaPrimerEscaladoKg, bool cantidadVA)
        {
            CalculadoraCoste calculadora = new CalculadoraCoste();
            decimal? coste;
            foreach (DataRow row in dt.Rows) // Sin using (dt[i] da error)
            {
                coste = string.IsNullOrEmpty(row[columnaCoste].ToString()) ? (decimal?)null : (decimal?)row[columnaCoste];
                for (int i = columnaPrimerEscaladoKg; i < row.ItemArray.Length; i += 2)
                {
                    decimal? importeActual = string.IsNullOrEmpty(row[i].ToString()) ? (decimal?)null : (decimal?)row[i];
                    decimal? vActual = calculadora.CalcularVA(importeActual, coste, cantidadVA);
                    row[i + 1] = DbHelper.ToADOParameterValue(vActual, false);
                }
            }
        }

        /// <summary>
        /// Public entry to a single CalcularVA call on a new CalculadoraCoste.
        /// </summary>
        public decimal? CalcularVA(decimal? importe, decimal? coste, bool cantidadVA)
        {
            CalculadoraCoste calculadora = new CalculadoraCoste();
            return calculadora.CalcularVA(importe, coste, cantidadVA);
        }

        /// <summary>
        /// Returns the provider's answer directly; the context is disposed once the query has run.
        /// </summary>
        public bool ExistenTarifasIncrementoPrecios(string cliente, DateTime fechaInicio, DateTime fechaFin)
        {
            using (TarifaDataProvider provider = new TarifaDataProvider(new OfertasEntities()))
            {
                return provider.ExistenTarifasIncrementoPrecios(cliente, fechaInicio, fechaFin);
            }
        }
    }
}
