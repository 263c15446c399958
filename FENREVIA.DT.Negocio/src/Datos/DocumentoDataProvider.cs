/*
 * Reads technical-document data for articles through DocumentacionTecnicaEntities stored
 * procedures and turns it into either Documento lists or typed report datasets. Each public method
 * opens its own context and disposes it before returning. The only state the methods share is the
 * code adapter. The Seleccionar methods read a selection procedure and fill each Documento with
 * the internal article code, its delivery-note code from the adapter and, depending on the
 * document type, a lot or a blocked flag. Most ObtenerDatasource methods read a report procedure,
 * may run a calculation procedure and read again, then throw DocumentoNoDisponibleException if
 * there are still no rows. They fill dataset tables, with flags taken from fixed lists of grupo
 * tecnológico codes, and return the report file name through an out parameter.
 * CargarDatosSeleccionDocumentos runs a load procedure inside a read-uncommitted transaction
 * scope.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using System.Linq;
using System.Transactions;
using FENREVIA.DT.Informes;
using FENREVIA.DT.Informes.Datasources;
using FENREVIA.DT.Negocio.Dominio;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.Shared.Common;
using FENREVIA.Shared.Negocio.API;
using FENREVIA.Shared.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Holds no connection or context between calls, so one instance can serve several calls in a
    /// row; the adapter field is its only state.
    /// </summary>
    internal class DocumentoDataProvider
    {
        /// <summary>
        /// Created once per provider and used by every Seleccionar method to turn an internal
        /// article code into the code written in Documento.CodigoArticuloAlbaran.
        /// </summary>
        private CodigoArticuloAdaptador adaptador { get; set; }

        public DocumentoDataProvider()
        {
            adaptador = new CodigoArticuloAdaptador();
        }


        /// <summary>
        /// The first ToList reads every row of the procedure before the adapter is called for any
        /// of them, so the mapping runs over rows already in memory. It returns an empty list when
        /// the procedure yields no rows.
        /// </summary>
        public List<Documento> SeleccionarCertificadosCalidad(string codigoArticulo, string lote, string cliente)
        {
            using (var context = new DocumentacionTecnicaEntities())
            {
                return context.SP_ControlCalidadSeleccion(codigoArticulo, lote, cliente)
                               .Select(x => new
                               {
                                   CodigoArticuloInterno = x.IdArticulo,
                                   x.Lote

                               })
                               .ToList()
                               .Select(x => new Documento()
                               {
                                   CodigoArticuloAlbaran = adaptador.CodigoArticuloAlbaran(x.CodigoArticuloInterno),
                                   CodigoArticulo = x.CodigoArticuloInterno,
                                   Lote = x.Lote

                               })
                               .ToList();
            }

        }
        /// <summary>
        /// Bloqueado==1 turns the numeric flag into a bool: 1 gives true and any other value gives
        /// false. Lote is left unset here.
        /// </summary>
        public List<Documento> SeleccionarFichasTecnicas(string codigoArticulo, string cliente)
        {
            using (var context = new DocumentacionTecnicaEntities())
            {
                return context.SP_FichaTecnicaSeleccion(codigoArticulo, cliente)
                               .Select(x => new
                               {
                                   x.CodigoArticulo,
                                   Bloqueado=x.Bloqueado
                               })
                               .ToList()
                               .Select(x => new Documento()
                               {
                                   CodigoArticuloAlbaran = adaptador.CodigoArticuloAlbaran(x.CodigoArticulo),
                                   CodigoArticulo = x.CodigoArticulo,
                                   Bloqueado=x.Bloqueado==1
                               })
                               .ToList();
            }
        }

        /// <summary>
        /// Same shape as SeleccionarFichasTecnicas, reading the safety-sheet selection procedure
        /// instead.
        /// </summary>
        public List<Documento> SeleccionarHojasSeguridad(string codigoArticulo, string cliente)
        {
            using (var context = new DocumentacionTecnicaEntities())
            {
                return context.SP_HojaSeguridadSeleccion(codigoArticulo, cliente)
                               .Select(x => new
                               {
                                   x.CodigoArticulo,
                                   Bloqueado=x.Bloqueado
                               })
                               .ToList()
                               .Select(x=> new Documento()
                               { 
                                   CodigoArticuloAlbaran = adaptador.CodigoArticuloAlbaran(x.CodigoArticulo),
                                   CodigoArticulo = x.CodigoArticulo,
                                   Bloqueado=x.Bloqueado==1
                               })
                               .ToList();
            }
        }

        /// <summary>
        /// Calls the same SP_HojaSeguridadSeleccion as SeleccionarHojasSeguridad with the same
        /// arguments, so for equal inputs both methods return equal lists. The certificate report
        /// below also reads the safety-sheet report procedure.
        /// </summary>
        public List<Documento> SeleccionarCertificados(string codigoArticulo, string cliente)
        {
            using (var context = new DocumentacionTecnicaEntities())
            {
                return context.SP_HojaSeguridadSeleccion(codigoArticulo, cliente)
                               .Select(x => new
                               {
                                   x.CodigoArticulo,
                                   Bloqueado=x.Bloqueado
                               })
                               .ToList()
                               .Select(x=> new Documento()
                               { 
                                   CodigoArticuloAlbaran = adaptador.CodigoArticuloAlbaran(x.CodigoArticulo),
                                   CodigoArticulo = x.CodigoArticulo,
                                   Bloqueado=x.Bloqueado==1
                               })
                               .ToList();
            }
        }

        /// <summary>
        /// Reads the procedure through a raw NpgsqlCommand instead of an EF function import, so column
        /// names "CodigoArticulo" and "Bloqueado" are bound by string and a rename breaks at run
        /// time.
        /// </summary>
        public List<Documento> SeleccionarEspecificaciones(string codigoArticulo, string cliente)
        {
            // Rows are added to this list inside the reader loop and it is returned once the
            // reader, command and connection are closed.
            var lista=new List<Documento>();
            using (var context = new DocumentacionTecnicaEntities())
            {
                using (var connection = context.Database.Connection as NpgsqlConnection)
                {
                    // The connection is opened explicitly because ExecuteReader needs an open
                    // connection.
                    connection.Open();
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "SP_EspecificacionesSeleccion";
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        // Parameters are bound by name, so "@idArticulo" and "@cliente" must match
                        // the procedure's parameter names.
                        cmd.Parameters.AddWithValue("@idArticulo", codigoArticulo);
                        cmd.Parameters.AddWithValue("@cliente", cliente);
                        using (NpgsqlDataReader rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                var item = new Documento()
                                {
                                    CodigoArticuloAlbaran = adaptador.CodigoArticuloAlbaran(rdr["CodigoArticulo"].ToString()),
                                    CodigoArticulo = rdr["CodigoArticulo"].ToString(),
                                    Bloqueado = rdr["Bloqueado"].ToString() == "1"
                                };
                                lista.Add(item);
                            }
                        }
                    }
                }
                return lista;
            }
        }
       


        /// <summary>
        /// Unlike the other report methods, this one never throws on an empty result. With no rows
        /// it returns an empty ControlCalidad table and still sets fileName.
        /// </summary>
        public dsCertificadoCalidad ObtenerDatasourceControlCalidad(string codigoArticulo, string codigoArticuloAlbaran, string lote, string cliente, out string fileName)
        {

            var ds = new dsCertificadoCalidad();
            var api = new ArticuloSharedAPI();
            // Kept outside the loop so the commercial name is computed once and shared by every
            // parameter row of the certificate.
            string descripcionProducto = string.Empty;
            using (var context = new DocumentacionTecnicaEntities())
            {
                foreach (var item in context.SP_ControlCalidadReport(codigoArticulo, lote, cliente))
                {
                    var itemDataSource = ds.ControlCalidad.NewControlCalidadRow();

                    // NombreComercial is called again only while the result is still blank. The
                    // first non-blank name is reused for all later rows, even if they carry a
                    // different article or group.
                    if (string.IsNullOrWhiteSpace(descripcionProducto)) { descripcionProducto = api.NombreComercial(item.IdArticuloInterno, item.GrupoTecnologico, item.GrupoProducto, item.DescripcionArticulo); }
                    // Codigo comes from the caller's delivery-note code, not from the row.
                    itemDataSource.Codigo = codigoArticuloAlbaran;
                    itemDataSource.Descripcion = descripcionProducto;
                    itemDataSource.DescripcionArticuloCliente = item.DescripcionArticuloCliente ?? string.Empty;
                    itemDataSource.Cliente = item.DescripcionCliente;
                    // NumeroBatch comes from the lot argument, so every row shows the lot that was
                    // asked for.
                    itemDataSource.NumeroBatch = lote;
                    itemDataSource.ParametroNombre = item.Parametro;
                    // A missing measured value shows as 0.
                    itemDataSource.ParametroValor = item.Valor ?? 0;
                    // The text specification wins when present. Otherwise the range is formatted
                    // with two decimals in the current culture; for example, 1.5 and 3 give
                    // "1.50/3.00", or "1,50/3,00" under a comma-decimal culture.
                    itemDataSource.Especificacion = !string.IsNullOrWhiteSpace(item.Especificacion) ? item.Especificacion : string.Format("{0:0.00}/{1:0.00}", item.EspecificacionDesde, item.EspecificacionHasta);                    
                    // Unidad is the 7 characters at positions 39–45 of DescripcionLarga. A text
                    // shorter than 46 characters throws ArgumentOutOfRangeException, and a null
                    // one throws NullReferenceException.
                    itemDataSource.Unidad = item.DescripcionLarga.Substring(39, 7);
                    // Metodo is the 9 characters at positions 1–9, skipping the first character,
                    // so DescripcionLarga needs at least 10 characters here; the line above
                    // already requires 46.
                    itemDataSource.Metodo = item.DescripcionLarga.Substring(1, 9);
                    ds.ControlCalidad.AddControlCalidadRow(itemDataSource);
                }
            }
            // The name uses the delivery-note code and the lot and passes an empty language,
            // unlike the other reports, which pass a language and no lot.
            fileName = ReportFileInfoProvider.ObtenerNombreFichero(TiposDocumento.CertificadoCalidad, codigoArticuloAlbaran, lote, string.Empty);
            return ds;
        }

        /// <summary>
        /// When calcularSiNoExiste is true and the report has no rows,
        /// SP_Calculo_Ficha_Tecnica_Articulo is run and the report read once more. If it is still
        /// empty, DocumentoNoDisponibleException is thrown before any table is filled.
        /// </summary>
        public dsFichaTecnicaPlastico ObtenerDatasourceFichaTecnicaPlastico(short idPlanta, string codigoArticulo, string codigoArticuloAlbaran, string idioma, bool calcularSiNoExiste, out string fileName)
        {
            var ds = new dsFichaTecnicaPlastico();
            var api = new ArticuloSharedAPI();

            Logger.Debug(string.Format("FichaTecnicaPlastico (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3}: ObtenerDatasourceFichaTecnicaPlastico Start", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste));
            using (var context = new DocumentacionTecnicaEntities())
            {
                // ToList reads the whole result so Count can be checked and the list reused after
                // the calculation call.
                var items = context.SP_FichaTecnicaPlasticoReport(codigoArticulo, idPlanta, idioma).ToList();
                if (calcularSiNoExiste && items.Count == 0)
                {
                    Logger.Debug(string.Format("FichaTecnicaPlastico (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3}: ObtenerDatasourceFichaTecnicaPlastico (Count==0) Start", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste));
                    // This runs only when the first read was empty and recalculation was asked
                    // for. With calcularSiNoExiste false, an empty read goes straight to the
                    // exception.
                    context.SP_Calculo_Ficha_Tecnica_Articulo(codigoArticulo);
                    items = context.SP_FichaTecnicaPlasticoReport(codigoArticulo, idPlanta, idioma).ToList();
                }

                if (items.Count == 0)
                {
                    throw new DocumentoNoDisponibleException();
                }

                Logger.Debug(string.Format("FichaTecnicaPlastico (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3}: ObtenerDatasourceFichaTecnicaPlastico SP_Polimeros", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste));
                // Not materialised. This result is read only by the second loop, after every main
                // row has been added.
                var itemsSecundarios = context.SP_FichaTecnicaPlasticoReport_Polimeros(codigoArticulo, idioma);

                foreach (var item in items)
                {
                    var itemDataSource = ds.DatosTecnicosPlastico.NewDatosTecnicosPlasticoRow();

                    itemDataSource.Carrier = item.Carrier;
                    itemDataSource.Codigo = codigoArticuloAlbaran;
                    itemDataSource.Color = string.Empty;
                    // The commercial name is computed per row from that row's own article and
                    // group fields.
                    itemDataSource.Descripcion = api.NombreComercial(item.IdArticuloInterno, item.GrupoTecnologico, item.GrupoProducto, item.DescripcionArticulo);
                    itemDataSource.Dosificacion = item.Dosificacion;
                    itemDataSource.EN71 = item.EN71;
                    itemDataSource.Envases = item.Envases;
                    itemDataSource.EsBlanco = item.EsBlanco;
                    // True only when the language is "ES" in any letter case and the group counts
                    // as a masterbatch. A null idioma throws NullReferenceException here on the
                    // first row.
                    itemDataSource.EsMasterbach = idioma.ToUpper() == "ES" && this.EsMasterbatch(item.GrupoTecnologico);
                    itemDataSource.GrupoTecnologico = item.GrupoTecnologico;
                    itemDataSource.Material = item.Material;
                    // The report column states the inverse of the procedure's flag: MetalPesado
                    // true gives LibreMetalesPesados false.
                    itemDataSource.LibreMetalesPesados = !item.MetalPesado;
                    itemDataSource.RAL = item.RAL;
                    // A missing light-fastness value shows as 0.
                    itemDataSource.SolidezLuz = item.SolidezLuz ?? 0;
                    // ToString turns the temperature into the text the dataset column holds.
                    itemDataSource.Temperatura = item.Temperatura.ToString();
                    itemDataSource.TieneSolidezIntemperie = item.TieneSolidezIntemperie;
                    itemDataSource.UsoAlimentario = item.UsoAlimentario;
                    itemDataSource.Aditivo1 = item.Aditivo1;
                    itemDataSource.Aditivo2 = item.Aditivo2;
                    itemDataSource.Aditivo3 = item.Aditivo3;
                    itemDataSource.Dialirides = item.Dialirides;
                    ds.DatosTecnicosPlastico.AddDatosTecnicosPlasticoRow(itemDataSource);
                }

                foreach (var item in itemsSecundarios)
                {
                    var itemDataSource = ds.SolidezIntemperie.NewSolidezIntemperieRow();

                    itemDataSource.CodigoArticulo = codigoArticuloAlbaran;
                    // The polymer rows carry both codes: the delivery-note code as the article and
                    // the caller's article code as the material.
                    itemDataSource.CodigoMaterial = codigoArticulo;
                    itemDataSource.Descripcion = item.Descripcion;
                    // Missing weathering bounds show as 0.
                    itemDataSource.Cantidad1 = item.SolidezIntemperieMin ?? 0;
                    itemDataSource.Cantidad2 = item.SolidezIntemperieMax ?? 0;

                    ds.SolidezIntemperie.AddSolidezIntemperieRow(itemDataSource);
                }
            }
            // Built after the context is disposed. It only needs the codes and the language, not
            // the data read.
            fileName = ReportFileInfoProvider.ObtenerNombreFichero(TiposDocumento.FichaTecnicaPlastico, codigoArticuloAlbaran, string.Empty, idioma);

            Logger.Debug(string.Format("FichaTecnicaPlastico (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3};fileName={4}: ObtenerDatasourceFichaTecnicaPlastico End", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste, fileName));
            return ds;
        }

        /// <summary>
        /// Returns true only for a non-null group that is not in the list and does not start with
        /// "O". For example, "CPVC" gives true, "PPIG" gives false (listed), "OXX" gives false
        /// (prefix) and null gives false. Both checks are case-sensitive.
        /// </summary>
        public bool EsMasterbatch(string grupoTecnologico)
        {
            var listaBlancos = new List<string>()
            {
                "PPIG", "WMB", "BARNI", 
                "COLP110", "COLP120", "OABS110", "OPP110", "OABSPC110", "LIQUIDO110", "CRAYON110", "BARNIZ110", "PASTA110"
            };


            // The null check comes first so that StartsWith is never called on null.
            return grupoTecnologico!=null && !listaBlancos.Contains(grupoTecnologico) && !grupoTecnologico.StartsWith("O");
        }

        /// <summary>
        /// Follows the same read, recalculate and throw sequence as the plastic sheet, using the
        /// fibre report procedure. It has no secondary table.
        /// </summary>
        public dsFichaTecnicaFibra ObtenerDatasourceFichaTecnicaFibra(short idPlanta, string codigoArticulo, string codigoArticuloAlbaran, string idioma, bool calcularSiNoExiste, out string fileName)
        {
            var ds = new dsFichaTecnicaFibra();
            var api = new ArticuloSharedAPI();

            Logger.Debug(string.Format("FichaTecnicaFibra (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3}: ObtenerDatasourceFichaTecnicaFibra Start", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste));
            using (var context = new DocumentacionTecnicaEntities())
            {

                var items = context.SP_FichaTecnicaFibraReport(codigoArticulo, idPlanta, idioma).ToList();
                if (calcularSiNoExiste && items.Count == 0)
                {
                    Logger.Debug(string.Format("FichaTecnicaFibra (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3}: ObtenerDatasourceFichaTecnicaFibra (Count==0) Start", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste));
                    // The same calculation procedure serves both the plastic and the fibre sheets.
                    context.SP_Calculo_Ficha_Tecnica_Articulo(codigoArticulo);
                    items = context.SP_FichaTecnicaFibraReport(codigoArticulo, idPlanta, idioma).ToList();
                }

                if (items.Count == 0)
                {
                    throw new DocumentoNoDisponibleException();
                }
                foreach (var item in items)
                {
                    var itemDataSource = ds.DatosTecnicosFibra.NewDatosTecnicosFibraRow();

                    itemDataSource.Carrier = item.Carrier;
                    itemDataSource.Codigo = codigoArticuloAlbaran;
                    itemDataSource.Descripcion = api.NombreComercial(item.IdArticuloInterno, item.GrupoTecnologico, item.GrupoProducto, item.DescripcionArticulo);
                    itemDataSource.MaterialUso = item.Material;
                    itemDataSource.SolidezLuz = item.SolidezLuz;
                    itemDataSource.ColorL = item.ColorL;
                    itemDataSource.ColorA = item.ColorA;
                    itemDataSource.ColorB = item.ColorB;
                    itemDataSource.ColorC = item.ColorC;
                    itemDataSource.ColorH = item.ColorH;
                    // Both colour-space flags are worked out independently, so a row with L, A, B,
                    // C and H all filled has both set to true.
                    itemDataSource.EsColorLAB = this.EsColorLAB(item.ColorL, item.ColorA, item.ColorB);
                    itemDataSource.EsColorLCH = this.EsColorLCH(item.ColorL, item.ColorC, item.ColorH);
                    itemDataSource.ColorIntensidad = item.ColorIntensidad;
                    itemDataSource.DensidadAparente = item.DensidadAparente;
                    itemDataSource.DescripcionTipoFibra = item.DescripcionTipoFibra;
                    itemDataSource.Dosificacion = item.Dosificacion;
                    itemDataSource.DispersionColor = item.DispersionColor;
                    itemDataSource.EsUnitario = item.Unitario;
                    // Missing concentration and melting temperatures show as 0.
                    itemDataSource.PorcentajeConcentracion = item.PorcentajeConcentracion ?? 0;
                    itemDataSource.ProductConditioning = item.ProductConditioning;
                    itemDataSource.PuntoFusion = item.PuntoFusion;
                    itemDataSource.TemperaturaFusionDesde = item.TemperaturaFusionDesde ?? 0;
                    itemDataSource.TemperaturaFusionHasta = item.TemperaturaFusionHasta ?? 0;
                    itemDataSource.TemperaturaFusionMaxima = item.TemperaturaFusionMaxima ?? 0;
                    itemDataSource.TipoFibra = item.TipoFibra;
                    ds.DatosTecnicosFibra.AddDatosTecnicosFibraRow(itemDataSource);
                }
            }
            fileName = ReportFileInfoProvider.ObtenerNombreFichero(TiposDocumento.FichaTecnicaFibra, codigoArticuloAlbaran, string.Empty, idioma);

            Logger.Debug(string.Format("FichaTecnicaFibra (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3};filename={4}: ObtenerDatasourceFichaTecnicaFibra End", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste, fileName));
            return ds;
        }

        /// <summary>
        /// True only when all three CIELAB components are non-null and non-empty; one empty value
        /// hides the LAB block.
        /// </summary>
        private bool EsColorLAB(string colorL, string colorA, string colorB)
        {
            return !String.IsNullOrEmpty(colorL) && !String.IsNullOrEmpty(colorA) && !String.IsNullOrEmpty(colorB);
        }

        /// <summary>
        /// The same rule for L, C and H: a blank L makes both this flag and EsColorLAB false.
        /// </summary>
        private bool EsColorLCH(string colorL, string colorC, string colorH)
        {
            return !String.IsNullOrEmpty(colorL) && !String.IsNullOrEmpty(colorC) && !String.IsNullOrEmpty(colorH);
        }

        /// <summary>
        /// The main procedure is keyed by codigoArticulo and the numeric plant. The component,
        /// standard, annex and scenario procedures are keyed by codigoArticuloInterno and the plant
        /// as three-digit text, so both codes must refer to the same article.
        /// </summary>
        public dsHojaSeguridad ObtenerDatasourceHojaSeguridad(short idPlanta, string codigoArticulo, string codigoArticuloAlbaran, string codigoArticuloInterno, string idioma, bool calcularSiNoExiste, out string fileName)
        {

            var ds = new dsHojaSeguridad();
            // Zero-padded to three digits: plant 5 becomes "005" and plant 12 becomes "012".
            var stringIdPlanta = idPlanta.ToString("000");
            var api = new ArticuloSharedAPI();

            Logger.Debug(string.Format("HojaSeguridad (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3}: ObtenerDatasourceHojaSeguridad Start", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste));
            using (var context = new DocumentacionTecnicaEntities())
            {
                var items = context.SP_HojaSeguridadReport(codigoArticulo, idPlanta, idioma).ToList();
                if (calcularSiNoExiste && items.Count == 0)
                {
                    Logger.Debug(string.Format("HojaSeguridad (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3}: ObtenerDatasourceHojaSeguridad (Count==0) Start", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste));
                    // Safety sheets use their own calculation procedure, not the technical-sheet
                    // one.
                    context.SP_Calculo_Hoja_Seguridad_Articulo(codigoArticulo);
                    items = context.SP_HojaSeguridadReport(codigoArticulo, idPlanta, idioma).ToList();
                }

                if (items.Count == 0)
                {
                    throw new DocumentoNoDisponibleException();
                }

                Logger.Debug(string.Format("HojaSeguridad (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3}: ObtenerDatasourceHojaSeguridad ComponentesPeligrosos, Normas, Anexos, Escenarios", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste));
                // Read before the main loop because the row flags below depend on how many rows
                // each result has.
                var peligrosos = context.SP_HojaSeguridadReport_Peligrosos(codigoArticuloInterno, stringIdPlanta).ToList();
                // normas and escenarios are materialised too: the connection reads one result at a
                // time, so a reader left open would stop the next call.
                var normas = context.SP_HojaSeguridadReport_Normas(codigoArticuloInterno, stringIdPlanta, idioma).ToList();
                // The same procedure is called twice, with annex numbers 14 and 17, to fill two
                // separate lists.
                var anexos14 = context.SP_HojaSeguridadReport_Anexos(codigoArticuloInterno, stringIdPlanta, (short)14).ToList();
                var anexos17 = context.SP_HojaSeguridadReport_Anexos(codigoArticuloInterno, stringIdPlanta, (short)17).ToList();
                var escenarios = context.SP_HojaSeguridadReport_Escenarios(codigoArticuloInterno, stringIdPlanta, idioma).ToList();

                // Only the first row the procedure returned is kept, so DatosSeguridad always ends
                // up with exactly one row.
                if (items.Count > 1)
                {
                    items = items.Take(1).ToList();
                }
                foreach (var item in items)
                {
                    var itemDataSource = ds.DatosSeguridad.NewDatosSeguridadRow();
                    itemDataSource.Codigo = codigoArticuloAlbaran;
                    itemDataSource.Descripcion = api.NombreComercial(item.IdArticuloInterno, item.GrupoTecnologico, item.GrupoProducto, item.DescripcionArticulo);
                    // Color takes the article description, not a dedicated colour field.
                    itemDataSource.Color = item.DescripcionArticulo;
                    itemDataSource.Carrier = item.Carrier;
                    itemDataSource.MetalPesado = item.MetalPesado;
                    itemDataSource.Temperatura = item.Temperatura.ToString();
                    itemDataSource.ToxicidadAditivo = string.Empty;
                    // A missing pigment toxicity becomes "0".
                    itemDataSource.ToxicidadPigmento = (item.ToxicidadPigmento ?? 0).ToString();
                    itemDataSource.Dialirides = item.Dialirides;
                    itemDataSource.GrupoTecnologico = item.GrupoTecnologico;
                    itemDataSource.EsMezclaColorantes = this.EsMezclaColorantes(item.GrupoTecnologico);
                    itemDataSource.EsDispersionColorantes = this.EsDispersionColorantes(item.GrupoTecnologico);                    
                    // The flag depends on the component list as a whole, regardless of the grupo
                    // tecnológico.
                    itemDataSource.ContieneComponentesPeligrosos = peligrosos.Count > 0;
                    itemDataSource.NoRequiereNotificacionComponentesPeligrosos = this.NoRequiereNotificacionComponentesPeligrosos(item.GrupoTecnologico);
                    itemDataSource.ContieneCromo = item.Cromo;
                    itemDataSource.ContieneCadmio = item.Cadmio;
                    itemDataSource.ProduceGasesToxicos = this.ProduceGasesToxicos(item.GrupoTecnologico);
                    itemDataSource.ProduceGasesToxicosVerDetalle = this.ProduceGasesToxicosVerDetalle(item.GrupoTecnologico);
                    itemDataSource.EstadoFisico = this.EstadoFisico(item.GrupoTecnologico);
                    itemDataSource.EsBiodegradable = this.EsBiodegradable(item.GrupoTecnologico);
                    itemDataSource.EsIrritante = this.EsIrritante(item.GrupoTecnologico);
                    itemDataSource.ContieneAnexo14 = anexos14.Count > 0;
                    itemDataSource.ContieneAnexo17 = anexos17.Count > 0;
                    ds.DatosSeguridad.AddDatosSeguridadRow(itemDataSource);
                }
                
                // Maps each registration number to the CAS number of the first component that
                // carried it, so that a registration is shown only for that CAS.
                var dictRegistroCas = new Dictionary<string, string>();
                foreach (var peligroso in peligrosos)
                {
                    var itemdataSourcePeligroso = ds.ComponentesPeligrosos.NewComponentesPeligrososRow();
                    itemdataSourcePeligroso.CAS = peligroso.NumeroCAS;
                    itemdataSourcePeligroso.CodigoArticulo = codigoArticuloInterno;
                    itemdataSourcePeligroso.Componente = peligroso.Componente.ToString();
                    itemdataSourcePeligroso.ContenidoInferior = peligroso.ContenidoInferior ?? 0;
                    // A missing upper bound becomes 100 and a missing lower bound becomes 0, both
                    // here and in the percentage text below.
                    itemdataSourcePeligroso.ContenidoSuperior = peligroso.ContenidoSuperior ?? 100;
                    itemdataSourcePeligroso.EC = peligroso.NumeroEC;
                    itemdataSourcePeligroso.ContenidoPorcentaje = this.PorcentajeContenidoPeligroso(peligroso.ContenidoInferior ?? 0, peligroso.ContenidoSuperior ?? 100);
                    itemdataSourcePeligroso.Nombre = peligroso.Descripcion;
                    itemdataSourcePeligroso.Norma = peligroso.Norma;
                    itemdataSourcePeligroso.NormaDescripcion = peligroso.DescripcionNorma;
                    itemdataSourcePeligroso.Tipo = peligroso.TipoClasificacion;
                    // Null registrations are turned into "" on the procedure's row itself, so the
                    // dictionary never gets a null key.
                    peligroso.Registro = peligroso.Registro ?? string.Empty;
                    // The registration is shown when it is new or belongs to the same CAS already
                    // seen. For rows (R1, CAS A), (R1, CAS B), (R1, CAS A), the shown values are
                    // R1, "", R1.
                    if (!dictRegistroCas.ContainsKey(peligroso.Registro) || dictRegistroCas[peligroso.Registro] == peligroso.NumeroCAS) { itemdataSourcePeligroso.Registro = peligroso.Registro; } else { itemdataSourcePeligroso.Registro = string.Empty; }
                    ds.ComponentesPeligrosos.AddComponentesPeligrososRow(itemdataSourcePeligroso);
                    // Only the first CAS per registration is stored, so later rows are always
                    // compared with that first one.
                    if (!dictRegistroCas.ContainsKey(peligroso.Registro)) { dictRegistroCas.Add(peligroso.Registro, peligroso.NumeroCAS); }
                }

                foreach (var norma in normas)
                {
                    var itemdataSourceNorma = ds.Normas.NewNormasRow();
                    itemdataSourceNorma.CodigoArticulo = codigoArticuloInterno;
                    itemdataSourceNorma.DescripcionNorma = norma.Descripcion;
                    itemdataSourceNorma.Norma = norma.IdNorma;
                    itemdataSourceNorma.TipoClasificacion = norma.TipoClasificacion;
                    ds.Normas.AddNormasRow(itemdataSourceNorma);
                }

                foreach (var anexo14 in anexos14)
                {
                    var itemdataSourceAnexo14 = ds.SVHCAnexo14.NewSVHCAnexo14Row();
                    itemdataSourceAnexo14.CodigoArticulo = codigoArticuloInterno;
                    // Each annex result is a single value, stored straight as the description.
                    itemdataSourceAnexo14.Descripcion = anexo14;
                    ds.SVHCAnexo14.AddSVHCAnexo14Row(itemdataSourceAnexo14);
                }

                foreach (var anexo17 in anexos17)
                {
                    var itemdataSourceAnexo17 = ds.SVHCAnexo17.NewSVHCAnexo17Row();
                    itemdataSourceAnexo17.CodigoArticulo = codigoArticuloInterno;
                    itemdataSourceAnexo17.Descripcion = anexo17;
                    ds.SVHCAnexo17.AddSVHCAnexo17Row(itemdataSourceAnexo17);
                }

                foreach (var escenario in escenarios)
                {
                    // GetTempFileName creates a uniquely named empty file, which is then
                    // overwritten with the scenario image bytes. The row holds only the path, so
                    // the file must still exist when the report is rendered. A null Documento
                    // throws ArgumentNullException.
                    var rutaImagen = System.IO.Path.GetTempFileName();
                    System.IO.File.WriteAllBytes(rutaImagen, escenario.Documento);
                    var itemdataSourceEscenario = ds.Escenarios.NewEscenariosRow();
                    itemdataSourceEscenario.RutaImagen = rutaImagen;
                    ds.Escenarios.AddEscenariosRow(itemdataSourceEscenario);
                }
            }
            fileName = ReportFileInfoProvider.ObtenerNombreFichero(TiposDocumento.HojaSeguridad, codigoArticuloAlbaran, string.Empty, idioma);

            Logger.Debug(string.Format("HojaSeguridad (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3};fileName={4}: ObtenerDatasourceHojaSeguridad End", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste, fileName));
            return ds;
        }

        /// <summary>
        /// True only for the four listed groups; null gives false.
        /// </summary>
        private bool EsMezclaColorantes(string grupoTecnologico)
        {
            var listado = new List<string>(){ "BARNI", "LIQUIDO110", "BARNIZ110", "PASTA110" };
            return grupoTecnologico!=null && listado.Contains(grupoTecnologico);
        }

        /// <summary>
        /// Same exclusion rule as EsMasterbatch, with a shorter list. "BARNI" is not listed here,
        /// so it gives true, while EsMezclaColorantes also gives true for it.
        /// </summary>
        private bool EsDispersionColorantes(string grupoTecnologico)
        {
            var listado = new List<string>() { "PPIG", "WMB", "COLP110", "COLP120", "OABS110", "OPP110", "OABSPC110", "CRAYON110" };
            return grupoTecnologico!=null && !listado.Contains(grupoTecnologico) && !grupoTecnologico.StartsWith("O");
        }

        /// <summary>
        /// Membership in this list sets the dataset flag that hazardous components need no
        /// notification.
        /// </summary>
        private bool NoRequiereNotificacionComponentesPeligrosos(string grupoTecnologico)
        {
            var listado = new List<string>() { "COLP110", "COLP120", "LIQUIDO110", "CRAYON110", "BARNIZ110", "PASTA110", "WMB" };
            return grupoTecnologico!=null && listado.Contains(grupoTecnologico);
        }

        /// <summary>
        /// The same list as EsIrritante.
        /// </summary>
        private bool ProduceGasesToxicos(string grupoTecnologico)
        {
            var listado = new List<string>() { "BARNI", "LIQUIDO110", "CRAYON110", "BARNIZ110", "PASTA110" };
            return grupoTecnologico != null && listado.Contains(grupoTecnologico);
        }

        /// <summary>
        /// A separate list of PVC-type groups sets the see-details variant of the toxic-gas flag.
        /// </summary>
        private bool ProduceGasesToxicosVerDetalle(string grupoTecnologico)
        {
            var listado = new List<string>() { "CPVC", "CS0", "CS0010", "CPVC33", "CPVC30", "CPVC31", "CPVC32", "CPVC10", "CPVC110", "CPVC120", "CPVC20", "NPVC10", "NPVC20", "NPVC21", "RPVC20" };
            return grupoTecnologico != null && listado.Contains(grupoTecnologico);
        }

        /// <summary>
        /// These numeric values are what EstadoFisico writes to the dataset column as short.
        /// </summary>
        private enum EstadosFisicos
        {
            Polvo = 1,
            Liquido = 2,
            SolidoEnGranulos = 3
        }
        /// <summary>
        /// Polvo is checked before Liquido, and anything not listed falls through to granular
        /// solid. A null group returns 3, because List.Contains(null) is false on these lists.
        /// </summary>
        private short EstadoFisico(string grupoTecnologico)
        {
            var polvo = new List<string>();
            polvo.Add("WMB");
            polvo.Add("COLP110");
            polvo.Add("COLP120");
            var liquido = new List<string>() { "BARNI", "LIQUIDO110", "BARNIZ110", "PASTA110" };
            if (polvo.Contains(grupoTecnologico))
            {
                return (short)EstadosFisicos.Polvo;
            }
            else if (liquido.Contains(grupoTecnologico))
            {
                return (short)EstadosFisicos.Liquido;
            }
            else
            {
                return (short)EstadosFisicos.SolidoEnGranulos;
            }
        }

        /// <summary>
        /// Only "BIO110" and "BIODGR" are marked biodegradable, matched exactly and
        /// case-sensitively.
        /// </summary>
        private bool EsBiodegradable(string grupoTecnologico)
        {
            var listado = new List<string>() { "BIO110", "BIODGR" };
            return grupoTecnologico != null && listado.Contains(grupoTecnologico);
        }

        private bool EsIrritante(string grupoTecnologico)
        {
            var listado = new List<string>() { "BARNI", "LIQUIDO110", "CRAYON110", "BARNIZ110", "PASTA110" };
            return grupoTecnologico!=null && listado.Contains(grupoTecnologico);
        }
        /// <summary>
        /// Clamps the bounds to 0–100 and formats both with two decimals in the current culture.
        /// For example, (-5, 120) gives "0.00 - 100.00", and (5, 12.3) gives "5.00 - 12.30".
        /// </summary>
        private string PorcentajeContenidoPeligroso(decimal inferior, decimal superior)
        {
            return string.Format("{0:#0.00} - {1:#0.00}", Math.Max(inferior, 0), Math.Min(superior, 100));
        }


        /// <summary>
        /// Reads SP_HojaSeguridadReport and recalculates with the safety-sheet procedure, so
        /// certificate data comes from the safety-sheet source. All rows are kept, unlike the
        /// one-row safety sheet.
        /// </summary>
        public dsCertificado ObtenerDatasourceCertificado(short idPlanta, string codigoArticulo, string codigoArticuloAlbaran, string codigoArticuloInterno, string idioma, bool calcularSiNoExiste, out string fileName)
        {
            var ds = new dsCertificado();
            var api = new ArticuloSharedAPI();

            Logger.Debug(string.Format("Certificado (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3}: ObtenerDatasourceCertificado Start", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste));
            using (var context = new DocumentacionTecnicaEntities())
            {
                var items = context.SP_HojaSeguridadReport(codigoArticulo, idPlanta, idioma).ToList();
                if (calcularSiNoExiste && items.Count == 0)
                {
                    Logger.Debug(string.Format("Certificado (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3}: ObtenerDatasourceCertificado (Count==0) Start", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste));
                    context.SP_Calculo_Hoja_Seguridad_Articulo(codigoArticulo);
                    items = context.SP_HojaSeguridadReport(codigoArticulo, idPlanta, idioma).ToList();
                }
                // Thrown when the read, with or without recalculation, is still empty, so no empty
                // certificate is returned.
                if (items.Count == 0)
                {
                    throw new DocumentoNoDisponibleException();
                }
                foreach (var item in items)
                {
                    var itemDataSource = ds.Certificado.NewCertificadoRow();
                    itemDataSource.Codigo = codigoArticuloAlbaran;
                    itemDataSource.Descripcion = api.NombreComercial(item.IdArticuloInterno, item.GrupoTecnologico, item.GrupoProducto, item.DescripcionArticulo);
                    itemDataSource.MetalesPesados = item.MetalPesado;
                    itemDataSource.PCB = item.PCB;
                    itemDataSource.SVHC = item.SVHC;
                    itemDataSource.Ftalatos = item.Ftalatos;
                    itemDataSource.Bisfenol = item.Bisfenol;
                    ds.Certificado.AddCertificadoRow(itemDataSource);
                }
            }
            fileName = ReportFileInfoProvider.ObtenerNombreFichero(TiposDocumento.Certificado, codigoArticuloAlbaran, string.Empty, idioma);

            Logger.Debug(string.Format("Certificado (codigoArticulo={0};codigoArticuloAlbaran={1};idioma={2};calcularSiNoExiste={3};fileName={4}: ObtenerDatasourceCertificado End", codigoArticulo, codigoArticuloAlbaran, idioma, calcularSiNoExiste, fileName));
            return ds;
        }

        /// <summary>
        /// It does not throw when the article is missing. If ObtenerArticulo returns null, the
        /// dataset stays empty but fileName is still set.
        /// </summary>
        public dsEspecificaciones ObtenerDatasourceEspecificaciones(short idPlanta, string codigoArticulo, string codigoArticuloAlbaran, string codigoArticuloInterno, out string fileName)
        {
            var ds = new dsEspecificaciones();
            var api = new ArticuloSharedAPI();

            Logger.Debug(string.Format("Especificaciones (codigoArticulo={0};codigoArticuloAlbaran={1}: ObtenerDatasourceEspecificaciones Start", codigoArticulo, codigoArticuloAlbaran));
            using (var context = new DocumentacionTecnicaEntities())
            {
                var articulo = api.ObtenerArticulo(codigoArticuloInterno);

                if (articulo != null)
                {
                    // Filled through its own context and connection (see
                    // CargarEspecificacionesReport).
                    this.CargarEspecificacionesReport(ds, codigoArticulo, idPlanta);

                    if (ds.Especificaciones.Count > 0)
                    {
                        // The first specification row's description overwrites the Nombre of the
                        // object ObtenerArticulo returned, so NombreComercial below uses the
                        // report's description when one exists.
                        articulo.Nombre = ds.Especificaciones.First().DescripcionArticulo;
                    }

                    // Exactly one Articulo row is added when the article exists.
                    var itemDataSource = ds.Articulo.NewArticuloRow();
                    itemDataSource.Codigo = codigoArticuloAlbaran;
                    itemDataSource.Descripcion = api.NombreComercial(codigoArticuloInterno, articulo.GrupoTecnologico, articulo.GrupoProducto, articulo.Nombre);
                    ds.Articulo.AddArticuloRow(itemDataSource);
                }
            }
            // The file name uses neither lot nor language.
            fileName = ReportFileInfoProvider.ObtenerNombreFichero(TiposDocumento.Especificaciones, codigoArticuloAlbaran, string.Empty, string.Empty);

            Logger.Debug(string.Format("Especificaciones (codigoArticulo={0};codigoArticuloAlbaran={1};fileName={2}: ObtenerDatasourceEspecificaciones End", codigoArticulo, codigoArticuloAlbaran, fileName));
            return ds;
        }

        /// <summary>
        /// Runs in its own context and connection, separate from the caller's. NpgsqlDataAdapter.Fill
        /// opens and closes the connection itself when it is closed; it is opened explicitly here.
        /// </summary>
        private void CargarEspecificacionesReport(dsEspecificaciones ds, string codigoArticulo, short idPlanta)
        {
            using (var context = new DocumentacionTecnicaEntities())
            {
                // The EF connection is taken out and disposed by this using block. The cast yields
                // null for a provider other than Npgsql, and then Open throws NullReferenceException.
                using (var connection = context.Database.Connection as NpgsqlConnection)
                {
                    connection.Open();
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "SP_EspecificacionesReport";
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@idArticulo", codigoArticulo);
                        // The plant is sent as three-digit text here, while
                        // SP_EspecificacionesSeleccion is sent no plant at all.
                        cmd.Parameters.AddWithValue("@idPlanta", idPlanta.ToString("000"));
                        using (NpgsqlDataAdapter dataAdapter = new NpgsqlDataAdapter(cmd))
                        {
                            // Fill adds rows to the typed table and matches result columns to
                            // table columns by name.
                            dataAdapter.Fill(ds.Especificaciones);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs a data-loading procedure and returns nothing. Its effect is whatever
        /// SP_CargarDatosSeleccionDocumento writes.
        /// </summary>
        public void CargarDatosSeleccionDocumentos(string cliente, string codigoArticulo, string lote, short idDocumento)
        {
            TransactionOptions transactionOptions = new TransactionOptions();
            // Read-uncommitted lets the procedure read rows that other transactions have not yet
            // committed.
            transactionOptions.IsolationLevel = System.Transactions.IsolationLevel.ReadUncommitted;
            // Required joins an ambient transaction if one exists. An ambient transaction with a
            // different isolation level makes the TransactionScope constructor throw
            // ArgumentException.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
            {
                using (var context = new DocumentacionTecnicaEntities())
                {
                    // 360 seconds, well above Entity Framework's default, because this single
                    // procedure call may run for a long time.
                    context.Database.CommandTimeout = 360;
                    context.SP_CargarDatosSeleccionDocumento(cliente, codigoArticulo, lote, idDocumento);
                    // Reached only if the procedure returns without throwing. Otherwise disposing
                    // the scope without Complete rolls the transaction back.
                    scope.Complete();
                }
            }
        }
    }
}
