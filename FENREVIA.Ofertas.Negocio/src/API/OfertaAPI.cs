/*
 * Offer service for the offers module: each public method opens its own RepositorioManager over a
 * new OfertasEntities context, does one unit of work and disposes it, so no context or cached
 * entity is shared between calls. Creation fills a new offer from the business and client
 * defaults, then either saves it alone or with lines built from a tariff DataTable. Saving or
 * changing the currency of an offer that was already printed first archives a history copy and
 * raises its version. Printing loads the full offer graph, renders the report, stamps the print
 * dates, and then, depending on configuration flags, starts background tasks for the M3
 * integration and the email with attachments. The remaining methods read lists and edit single
 * lines, prices and client exclusions.
 */
using FENREVIA.Ofertas.Negocio.Datos;
using FENREVIA.Ofertas.Negocio.Informes;
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Ofertas.Recursos.Textos;
using FENREVIA.Shared.Common;
using FENREVIA.Shared.Common.Enums;
using FENREVIA.Shared.Negocio;
using FENREVIA.Shared.Negocio.API;
using FENREVIA.Shared.Negocio.Dominio;
using FENREVIA.Shared.Negocio.Modelo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using Oferta = FENREVIA.Ofertas.Negocio.Modelo.Oferta;

namespace FENREVIA.Ofertas.Negocio.API
{
    public class OfertaAPI
    {
        /// <summary>
        /// Fallback validity in months, used when the "OfertaMesesValidez" setting returns null.
        /// For example, with the setting absent a new offer gets 6 months, and with it set to 12 it
        /// gets 12.
        /// </summary>
        private const short MesesValidezDefecto = 6;

        #region Public Methods

        /// <summary>
        /// Builds the offer in memory with RellenarNuevaOferta and then persists it in a single
        /// SaveChanges. The same instance is returned, so the caller sees any values the save sets
        /// on it.
        /// </summary>
        public Oferta CrearOferta(Modelo.Negocio negocio, string descripcion, Cliente cliente, bool esOfertaGrupoCliente, string idGrupoCliente)
        {
            var ofertaNueva = RellenarNuevaOferta(negocio, descripcion, cliente, esOfertaGrupoCliente, idGrupoCliente);
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                uow.Ofertas.Anadir(ofertaNueva);
                uow.SaveChanges();
            }

            return ofertaNueva;
        }

        /// <summary>
        /// Only fills the object and does not persist it. Both CrearOferta and
        /// CrearOfertaSeleccionaTarifas rely on this shared step. Send count and version start at
        /// 1, the currency is fixed to "EUR", and payment, delivery and sales-representative ids
        /// are copied from the client. The language falls back to Castellano when the client has
        /// none. The creator is the Windows login name of the running process, and the creation
        /// time is local time.
        /// </summary>
        private Oferta RellenarNuevaOferta(Modelo.Negocio negocio, string descripcion, Cliente cliente, bool esOfertaGrupoCliente, string idGrupoCliente)
        {
            var ofertaNueva = new Oferta()
            {
                IdNegocio = negocio.IdNegocio,
                Negocio = negocio,
                ProponerDatosOferta = negocio.ProponerDatosOferta,
                Descripcion = descripcion,
                MesesValidez = ConfigurationHelper.GetShortConfiguration("OfertaMesesValidez") ?? MesesValidezDefecto,
                NumeroEnvios = 1,
                NumeroVersion = 1,
                EsOfertaGrupoCliente = esOfertaGrupoCliente,
                IdGrupoCliente = idGrupoCliente,
                IdCliente = cliente.IdCliente,
                IdFormaPago = cliente.CondicionesPago,
                IdCondicionEntrega = cliente.CondicionesEnvio,
                IdRepresentante = cliente.IdRepresentante,
                Idioma = (cliente.Idioma ?? Idiomas.Castellano).ToCultureString(),
                IdMoneda = "EUR",
                FechaCreacion = DateTime.Now,
                UsuarioCreacion = Environment.UserName
            };

            // Looks up the display name for the login. If no user is found, Autor is left unset
            // rather than falling back to the login name.
            var uaAD = new UsuarioSharedAPI();
            var user = uaAD.ObtenerUsuario(ofertaNueva.UsuarioCreacion);
            if (user != null)
            {
                ofertaNueva.Autor = user.Nombre;
            }

            return ofertaNueva;
        }

        /// <summary>
        /// Passes a predicate that accepts every row, so all offers are returned, archived versions
        /// included.
        /// </summary>
        public IEnumerable<Oferta> SeleccionarOfertas()
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                return uow.Ofertas.Seleccionar(o => true);
            }
        }

        public IEnumerable<FormaPago> SeleccionarFormasPago()
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                // Only the Castellano rows are returned, so each payment term appears once in a
                // list regardless of how many translations it has.
                return uow.FormasPago.Seleccionar(f => f.Idioma == Idiomas.Castellano);
            }
        }

        public IEnumerable<Oferta> SeleccionarVersionesOfertas(int idOferta)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                // Returns the offer itself plus every row whose IdOfertaOrigen points to it, with
                // the highest NumeroVersion first. For example, versions 3, 2 and 1 come back in
                // that order.
                return uow.Ofertas.Seleccionar(o => o.IdOferta == idOferta || o.IdOfertaOrigen == idOferta).OrderByDescending(o => o.NumeroVersion);
            }
        }

        public IEnumerable<CondicionEntrega> SeleccionarCondicionesEntrega()
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                // As with payment terms, only Castellano rows are listed so each delivery
                // condition appears once.
                return uow.CondicionesEntrega.Seleccionar(c => c.Idioma == Idiomas.Castellano);
            }
        }

        public Oferta ObtenerOferta(int idOferta)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                // Eagerly loads Negocio with the offer. Returns null when no offer has that id.
                return uow.Ofertas.SeleccionarIncluye(o => o.IdOferta == idOferta, o => o.Negocio).FirstOrDefault();
            }
        }

        /// <summary>
        /// All filtering is delegated to the repository. ToList enumerates the results while the
        /// context is still open, before the using block disposes it.
        /// </summary>
        public List<DatosOferta> SeleccionarOfertas(int negocio, DateTime fechaDesde, DateTime fechaHasta, string descripcion, string representante, string cliente, string asistente, string articulo, bool ofertasImpresas, bool ofertasHistoricas)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                return uow.Ofertas.FiltrarOfertas(negocio, fechaDesde, fechaHasta, descripcion, representante, cliente, asistente, articulo, ofertasImpresas, ofertasHistoricas).ToList();
            }
        }

        /// <summary>
        /// Web-service variant of the offer search that filters only by client and article.
        /// </summary>
        public List<OfertaWebService> SeleccionarOfertasWeb(string cliente, string articulo)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                // Uses a fixed window from ten years back to one year ahead, business 0, empty
                // text filters, and false for both printed and historical flags. Only the client
                // and article filters vary.
                var ofertas = uow.Ofertas.FiltrarOfertas(0,
                                                         DateTime.Now.AddYears(-10),
                                                         DateTime.Now.AddYears(1),
                                                         string.Empty,
                                                         string.Empty,
                                                         cliente,
                                                         string.Empty,
                                                         articulo,
                                                         false,
                                                         false
                                                         ).ToList();
                if (ofertas != null)
                {
                    var listRet = new List<OfertaWebService>();
                    foreach (var o in ofertas)
                    {
                        var ofertaRet = new OfertaWebService();
                        ofertaRet.IdOferta = o.IdOferta;
                        // Client description and article text are trimmed, and the date keeps only
                        // its day part, for the web-service shape.
                        ofertaRet.Cliente = o.DescripcionCliente.Trim();
                        ofertaRet.Fecha = o.Fecha.Date;
                        ofertaRet.Articulos = o.Articulos.Trim();
                        listRet.Add(ofertaRet);
                    }
                    return listRet;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The repository performs the deletion; nothing is removed until SaveChanges runs.
        /// </summary>
        public void Eliminar(int idOferta)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                uow.Ofertas.EliminarOferta(idOferta);
                uow.SaveChanges();
            }
        }

        /// <summary>
        /// Guardar raises ArgumentNullException for a null offer. It updates the offer as passed
        /// in, including its audit fields, before handing it to the repository.
        /// </summary>
        public void Guardar(Oferta oferta)
        {
            if (oferta == null)
            {
                throw new ArgumentNullException();
            }

            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                // Si ya está impresa la oferta tenemos que guardar una copia en el histórico y sumar una versión sobre la propia oferta.
                if (oferta.FechaImpresion != null)
                {
                    // Clearing FechaImpresion means later saves of the same edit do not archive
                    // again until the offer is printed once more. For example, a printed version 2
                    // is archived and the live offer becomes version 3 with no print date.
                    uow.Ofertas.GuardarHistorico(oferta.IdOferta);
                    oferta.FechaImpresion = null;
                    oferta.NumeroVersion++;
                }

                oferta.FechaModificacion = DateTime.Now;
                // Resolves the author name only when none is stored yet or when a different login
                // is saving, which avoids a user lookup on repeated saves by the same person.
                if (oferta.AutorModificacion == null || Environment.UserName != oferta.UsuarioModificacion)
                {
                    oferta.UsuarioModificacion = Environment.UserName;
                    var uaAD = new UsuarioSharedAPI();
                    var user = uaAD.ObtenerUsuario(oferta.UsuarioModificacion);
                    if (user != null)
                    {
                        oferta.AutorModificacion = user.Nombre;
                    }
                    else
                    {
                        // When the directory lookup finds nobody, the login name itself is stored
                        // as the author, so AutorModificacion is not left null.
                        oferta.AutorModificacion = oferta.UsuarioModificacion;
                    }
                }
                uow.Ofertas.Modificar(oferta);
                uow.SaveChanges();
            }
        }

        /// <summary>
        /// Saves a single line and returns its id. The modification user and date are always
        /// overwritten, while creation fields are set only for new lines.
        /// </summary>
        public int GuardarLineaOferta(OfertaLinea linea)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                linea.UsuarioModificacion = Environment.UserName;
                linea.FechaModificacion = DateTime.Now;
                // An IdOfertaLinea of 0 marks a line that has not been stored yet. Any other value
                // is treated as an existing row to update.
                if (linea.IdOfertaLinea == 0)
                {
                    linea.UsuarioCreacion = Environment.UserName;
                    linea.FechaCreacion = DateTime.Now;
                    uow.Ofertas.AnadirLinea(linea);
                }
                else
                {
                    uow.Ofertas.ModificarLinea(linea);
                }
                uow.SaveChanges();
            }
            // The id is read after SaveChanges, so for a new line it holds whatever value the save
            // left on the object.
            return linea.IdOfertaLinea;
        }

        public IEnumerable<OfertaLinea> SeleccionarLineasOferta(int idOferta)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                return uow.Ofertas.SeleccionarLineas(ol => ol.IdOferta == idOferta);
            }
        }

        /// <summary>
        /// Reuses SeleccionarLineasOferta and projects each line to id, article and description for
        /// the web service.
        /// </summary>
        public IEnumerable<OfertaLineaWebService> SeleccionarLineasOfertaWeb(int idOferta)
        {
            var lineas = SeleccionarLineasOferta(idOferta);
            if (lineas != null)
            {
                var lineasRet = new List<OfertaLineaWebService>();
                foreach (var li in lineas)
                {
                    var liRet = new OfertaLineaWebService();
                    liRet.IdLineaOferta = li.IdOfertaLinea;
                    liRet.Articulo = li.IdArticulo;
                    liRet.Descripcion = li.Descripcion;
                    lineasRet.Add(liRet);
                }
                return lineasRet;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the line as the repository finds it by its own id, without going through the
        /// offer.
        /// </summary>
        public OfertaLinea ObtenerLineaOferta(int idOfertaLinea)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                return uow.Ofertas.ObtenerLinea(idOfertaLinea);
            }         
        }

        /// <summary>
        /// Deletion goes through the repository and takes effect at SaveChanges.
        /// </summary>
        public void EliminarLinea(int idOfertaLinea)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                uow.Ofertas.EliminarLinea(idOfertaLinea);
                uow.SaveChanges();
            }
        }

        /// <summary>
        /// Comprueba si las fechas coinciden con las de una oferta o catálogo ya impresos.
        /// </summary>
        /// <param name="fechaInicio">Fecha a validar.</param>
        /// <param name="fechaFin">Fecha a validar.</param>
        /// <param name="idCliente">Cliente ID</param>
        /// <param name="moneda">Moneda a ofertar</param>
        /// <param name="esSPOT">true => es una oferta SPOT</param>
        /// <returns>Está vigente (false: No está vigente).</returns>
        public bool ValidarFechasVigencia(DateTime fechaInicio, DateTime fechaFin, string idCliente,string moneda, bool esSPOT)
        {

            // Delegates the whole overlap check to the repository, using the same dates, client,
            // currency and SPOT flag.
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                return uow.Ofertas.ValidarFechasVigencia(fechaInicio, fechaFin, idCliente,moneda, esSPOT);
            }
        }

        /// <summary>
        /// Prints an offer to the file named by filename. The offer is reloaded from the database,
        /// so unsaved edits on the passed object are not printed. The passed object only supplies
        /// the id, payment term and delivery condition, and afterwards receives the new dates. The
        /// M3 and email work runs in tasks that are not awaited, so the method returns before they
        /// finish and their failures do not reach the caller.
        /// </summary>
        public void ImprimirOferta(Oferta oferta, 
            Cliente cliente,
            Cliente clienteGrupo, 
            List<string> articulosImprimir,
            string filename,
            bool imprimirFichasTecnicas = false)
        {
            var idioma = Idiomas.Castellano;
            Modelo.Oferta ofertaInforme = null;
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                // Eagerly loads the business, the lines with their prices and the excluded
                // clients, because the report and the technical-sheet step read all of these after
                // the context is gone.
                ofertaInforme = uow.Ofertas.SeleccionarIncluye(o => o.IdOferta == oferta.IdOferta,
                                                        o => o.Negocio,
                                                        o => o.OfertaLineas.Select(l => l.OfertaLineaPrecios),
                                                        o => o.ClientesExcluidos
                                                       ).FirstOrDefault();

                // A missing offer stops the print before any file is produced or any date is
                // stamped.
                if (ofertaInforme == null)
                    throw new ArgumentException("Oferta no existe.");

                idioma = ofertaInforme.Idioma;
                // Prefers the payment term and delivery condition in the offer's language, compared as
                // the ERP-format language string, and falls back to any language.
                var formaPago = uow.FormasPago.Seleccionar(f => f.IdFormaPago == oferta.IdFormaPago).OrderByDescending(o => o.Idioma == idioma.ToM3LanguageString()).FirstOrDefault();
                var condicionEntrega = uow.CondicionesEntrega.Seleccionar(c => c.IdCondicionEntrega == oferta.IdCondicionEntrega).OrderByDescending(o => o.Idioma == idioma.ToM3LanguageString()).FirstOrDefault();
                var informeMngr = new InformeManager();
                informeMngr.ImprimirOferta(ofertaInforme, articulosImprimir, cliente, clienteGrupo, formaPago, condicionEntrega, filename);
                // ActualizarFechas sets the print-related dates on the reloaded entity, and
                // SaveChanges persists them. The three dates are then copied to the caller's
                // object, so the caller and the M3 task both see the printed state.
                ofertaInforme.ActualizarFechas(DateTime.Now);
                uow.SaveChanges();
                oferta.FechaImpresion = ofertaInforme.FechaImpresion;
                oferta.FechaEntrega = ofertaInforme.FechaEntrega;
                oferta.FechaFinVigencia = ofertaInforme.FechaFinVigencia;
            }

            // The flags are read once here, and the background tasks capture these values and the
            // mail settings.
            var enviarM3 = ConfigurationHelper.GetBooleanConfiguration("InterfaseM3");
            var enviarCorreo = ConfigurationHelper.GetBooleanConfiguration("EnviarMails");
            var enviarCorreoAsistente = ConfigurationHelper.GetBooleanConfiguration("EnviarMailsAsistente");
            var mailAsistenteFake = ConfigurationHelper.GetStringConfiguration("MailAsistenteDummy");

            if (enviarM3)
            {
                // The M3 integration runs on a thread-pool task. Any exception is logged and
                // turned into an error email to the same recipients the report email would use.
                Task.Run(() =>
                {
                    try
                    {
                        var intM3 = new IntegradorOfertasM3();
                        intM3.GuardarOfertaM3(oferta);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(string.Format(Mensajes.CorreoErrorOfertaTitulo, oferta.IdOferta), ex);
                        var destinatarios = OfertasEmailHelper.ObtenerDestinatariosEnvio(enviarCorreoAsistente, cliente.MailAsistente, mailAsistenteFake, cliente.IdRepresentante);
                        EnviarNotificacionError(destinatarios, oferta.IdOferta);
                    }
                }).ContinueWith(t =>
                {
                    // The continuation runs whether the task succeeded or not and logs its final
                    // status and any exception message.
                    Logger.Debug($"Thread integración finalizado oferta: {oferta.IdOferta}; Estado: {t.Status} => {t.Exception?.Message}");
                }, TaskContinuationOptions.ExecuteSynchronously);
            }

            if (enviarCorreo)
            {
                // Attachments always start with the report file. Technical sheets or error text
                // files are appended when requested, and the whole list is mailed with the
                // reloaded offer.
                Task.Run(() =>
                {
                    var listaInforme = new List<string>();
                    listaInforme.Add(filename);
                    if (imprimirFichasTecnicas)
                    {
                        Logger.Info($"Ha solicitado envío de FT. Oferta: {ofertaInforme.IdOferta}");
                        var listaFichasTecnicas = ImprimirFichasTecnicas(ofertaInforme, articulosImprimir, idioma);
                        listaInforme.AddRange(listaFichasTecnicas);
                    }

                    var destinatarios = OfertasEmailHelper.ObtenerDestinatariosEnvio(enviarCorreoAsistente, cliente.MailAsistente, mailAsistenteFake, cliente.IdRepresentante);
                    EnviarNotificacion(destinatarios, listaInforme, ofertaInforme);
                });
            }
        }

        /// <summary>
        /// Web variant of printing. It writes the report to a temporary PDF and mails it to the
        /// given address string. It does not stamp print dates, save anything or call the M3
        /// integration.
        /// </summary>
        public void ImprimirOfertaWeb(Oferta oferta,
            List<string> articulosImprimir,
            string destinatarios)
        {
            // The file name combines the offer description, made file-safe, with a timestamp, so
            // repeated prints do not reuse the same name.
            string filename = System.IO.Path.Combine(System.IO.Path.GetTempPath(),
                                                     $"{oferta.Descripcion.ToValidFileName()}_{DateTime.Now:yyyyMMddhhmmss}.pdf");

            var idioma = Idiomas.Castellano;
            Modelo.Oferta ofertaInforme = null;


            //ClienteAPI
            var clientAPI = new ClienteSharedAPI();
            var cliente = clientAPI.ObtenerCliente(oferta.IdCliente, false, true);
            // For offers not made for a client group, an empty Cliente is passed to the report
            // instead of null.
            var clienteGrupo = new Cliente();
            if (oferta.EsOfertaGrupoCliente)
            {
                clienteGrupo = clientAPI.ObtenerCliente(oferta.IdGrupoCliente, true, false);
            }

            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                ofertaInforme = uow.Ofertas.SeleccionarIncluye(o => o.IdOferta == oferta.IdOferta,
                                                        o => o.Negocio,
                                                        o => o.OfertaLineas.Select(l => l.OfertaLineaPrecios),
                                                        o => o.ClientesExcluidos
                                                       ).FirstOrDefault();

                if (ofertaInforme == null)
                    throw new ArgumentException("Oferta no existe.");

                idioma = ofertaInforme.Idioma;
                var formaPago = uow.FormasPago.Seleccionar(f => f.IdFormaPago == oferta.IdFormaPago).OrderByDescending(o => o.Idioma == idioma.ToM3LanguageString()).FirstOrDefault();
                var condicionEntrega = uow.CondicionesEntrega.Seleccionar(c => c.IdCondicionEntrega == oferta.IdCondicionEntrega).OrderByDescending(o => o.Idioma == idioma.ToM3LanguageString()).FirstOrDefault();
                var informeMngr = new InformeManager();
                informeMngr.ImprimirOferta(ofertaInforme, articulosImprimir, cliente, clienteGrupo, formaPago, condicionEntrega, filename);
            }

            //Enviar notificación
            Task.Run(() =>
            {
                var listaInforme = new List<string>();
                listaInforme.Add(filename);
                EnviarNotificacion(destinatarios, listaInforme, ofertaInforme);
            });
        }

        /// <summary>
        /// Lists every client of the group with a flag telling whether it is excluded from this
        /// offer. The exclusion ids are read once into memory, and each client is then checked
        /// against that list.
        /// </summary>
        public List<OfertaClienteGrupo> SeleccionarClienteGrupo(int idOferta, string grupo)
        {
            var clientAPI = new ClienteSharedAPI();

            var clientes = clientAPI.SeleccionarClientesGrupo(grupo);

            List<string> clientesExcluidos;

            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                clientesExcluidos = uow.OfertaClienteExcluidos.Seleccionar(c => c.IdOferta == idOferta).Select(c => c.IdCliente).ToList();
            }

            return clientes.Select(c => new OfertaClienteGrupo()
            {
                IdCliente = c.IdCliente,
                Nombre = c.Nombre,
                EstaExcluidoOferta = clientesExcluidos.Contains(c.IdCliente)
            })
            .ToList();
        }

        /// <summary>
        /// Adds an exclusion row without looking for an existing one. If a client is excluded
        /// twice, IncluirClienteOferta still removes both rows.
        /// </summary>
        public void ExcluirClienteOferta(int idOferta, string idCliente)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                var clienteExcluido = new OfertaClienteExcluido()
                {
                    IdOferta = idOferta,
                    IdCliente = idCliente,
                    FechaCreacion = DateTime.Now,
                    UsuarioCreacion = Environment.UserName
                };
                uow.OfertaClienteExcluidos.Anadir(clienteExcluido);
                uow.SaveChanges();
            }
        }

        /// <summary>
        /// Removes every matching exclusion, and does nothing if none exists.
        /// </summary>
        public void IncluirClienteOferta(int idOferta, string idCliente)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                // The matches are copied with ToList before removal begins, so the loop does not
                // enumerate the set it is deleting from.
                foreach (var clienteExcluido in uow.OfertaClienteExcluidos.Seleccionar(c => c.IdOferta == idOferta && c.IdCliente == idCliente).ToList())
                {
                    uow.OfertaClienteExcluidos.Eliminar(clienteExcluido);
                }
                uow.SaveChanges();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the subject and body from the offer and the attachment list, then sends through
        /// the shared email channel tagged with the Ofertas application. The MailMessage is
        /// disposed once Notificar returns.
        /// </summary>
        private void EnviarNotificacion(string destinatarios, List<string> documentosAdjuntos, Oferta ofertaInforme)
        {
            //Enviar Notificación con pdf generado adjunto
            var notificador = new NotificadorOferta();

            var mensaje = new OfertaImprimirMensajeConstructor(ofertaInforme, documentosAdjuntos);

            using (MailMessage email = EmailExtensions.CrearMensajeEmail(
                destinatarios,
                null,
                null,
                mensaje.ObtenerTitulo(),
                mensaje.ObtenerMensaje(), documentosAdjuntos))
            {
                var canal = new CanalNotificacionEmailServer(email, Aplicaciones.Ofertas);
                notificador.Notificar(canal);
            }
        }

        /// <summary>
        /// Sends a plain error email with no attachments. Subject and body are format strings
        /// filled with the offer id.
        /// </summary>
        private void EnviarNotificacionError(string destinatarios, int idOferta)
        {
            //Enviar Notificación de error
            var notificador = new NotificadorOferta();

            using (MailMessage email = EmailExtensions.CrearMensajeEmail(
                destinatarios,
                null,
                null,
                string.Format(Mensajes.CorreoErrorOfertaTitulo, idOferta),
                string.Format(Mensajes.CorreoErrorOfertaTexto, idOferta), null))
            {
                var canal = new CanalNotificacionEmailServer(email, Aplicaciones.Ofertas);
                notificador.Notificar(canal);
            }
        }

        /// <summary>
        /// Imprimir Fichas Técnicas.
        /// </summary>
        /// <param name="oferta">Oferta.</param>
        /// <param name="articulosImprimir">Artículos a imprimir</param>
        /// <param name="idioma">Idioma de la ficha técnica.</param>
        /// <returns>Lista de documentos.</returns>
        private List<string> ImprimirFichasTecnicas(Oferta oferta, List<string> articulosImprimir, string idioma)
        {
            // Returns the paths of the files to attach, one per selected article line. Each is
            // either the sheet PDF or an error text file, and lines whose sheet comes back null or
            // empty add nothing.
            var listaRet = new List<string>();

            var ftAPI = new DocumentacionTecnicaSharedAPI();

            // When the passed offer has no loaded lines, it is reloaded with just its lines so the
            // article codes are available.
            if (oferta.OfertaLineas == null)
            {
                using (var uow = new RepositorioManager(new OfertasEntities()))
                {
                    oferta = uow.Ofertas.SeleccionarIncluye(o => o.IdOferta == oferta.IdOferta, o => o.OfertaLineas).FirstOrDefault();
                }
            }

            var lineas = oferta.OfertaLineas ?? new List<OfertaLinea>();
            // A null or empty article list means every line of the offer is used. Otherwise only
            // lines whose article is in the list are kept.
            if (articulosImprimir != null && articulosImprimir.Count > 0)
            {
                lineas = lineas.Where(l => articulosImprimir.Contains(l.IdArticulo)).ToList();
            }

            foreach (var codigoArticulo in lineas.Select(l => l.IdArticulo))
            {
                try
                {
                    var doc = ftAPI.ObtenerFichaTecnica(codigoArticulo, idioma);
                    // A null or zero-length document is skipped silently, with no error file.
                    if (doc != null && doc.Length > 0)
                    {
                        GuardarFicheroFT(idioma, listaRet, codigoArticulo, doc);
                    }
                }
                catch (System.InvalidOperationException ex)
                {
                    // An InvalidOperationException produces a message that names the article. Any
                    // other exception uses a generic message. In both cases a text file is
                    // attached in place of the sheet, so the recipient sees which article failed.
                    var descError = string.Format(Mensajes.ObtenerFichaTecnicaInvalid, codigoArticulo);
                    Logger.Error(descError, ex);

                    //Guardar fichero con descripción del error
                    GuardarFicheroFTError(idioma, listaRet, codigoArticulo, descError);
                }
                catch (Exception ex)
                {
                    var descError = Mensajes.ErrorObtenerFichaTecnica;
                    Logger.Error(descError, ex);

                    //Guardar fichero con descripción del error
                    GuardarFicheroFTError(idioma, listaRet, codigoArticulo, descError);
                }

            }

            return listaRet;
        }

        /// <summary>
        /// Writes the sheet bytes to a temporary PDF named by article, language and timestamp, and
        /// records the path for attachment.
        /// </summary>
        private void GuardarFicheroFT(string idioma, List<string> listaRet, string codigoArticulo, byte[] doc)
        {
            var filenameFichaTecnica = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"FT_{codigoArticulo}_{idioma}_{DateTime.Now:yyyyMMddhhmmss}.pdf");
            doc.GuardarFichero(filenameFichaTecnica);

            listaRet.Add(filenameFichaTecnica);
        }

        /// <summary>
        /// Writes the error text to a temporary .txt file named like the sheet file and records the
        /// path, so it is attached in the sheet's place.
        /// </summary>
        private void GuardarFicheroFTError(string idioma, List<string> listaRet, string codigoArticulo, string txtError)
        {
            var filepath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"Error_FT_{codigoArticulo}_{idioma}_{DateTime.Now:yyyyMMddhhmmss}.txt");
            txtError.GuardarTextoFichero(filepath);

            listaRet.Add(filepath);
        }
       
        #endregion

        #region Oferta Multidivisa

        /// <summary>
        /// The repository decides which lines changed relative to the previous version and returns
        /// their ids.
        /// </summary>
        public List<int> ObtenerLineasOfertaConCambiosRespectoVersionAnterior(int idOferta)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                return uow.Ofertas.SeleccionarLineasCambiosVersionAnterior(idOferta);
            }
        }   
        
        /// <summary>
        /// Converts the offer's prices from the given currency into the offer's rate. If the offer
        /// was already printed, it is first archived and given a new version, as in Guardar.
        /// </summary>
        public void CambiarMonedaOferta(Moneda divisaOrigen, Oferta oferta)
        {
            if (oferta == null)
            {
                throw new ArgumentNullException();
            }

            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                decimal valorCambio;
                // Si ya está impresa la oferta tenemos que guardar una copia en el histórico y sumar una versión sobre la propia oferta.
                if (oferta.FechaImpresion != null)
                {
                    uow.Ofertas.GuardarHistorico(oferta.IdOferta);
                    oferta.FechaImpresion = null;
                    oferta.NumeroVersion++;
                }

                oferta.FechaModificacion = DateTime.Now;
                oferta.UsuarioModificacion = Environment.UserName;

                // The factor is the offer rate divided by the source rate, with a missing offer
                // rate taken as 1. For example, an offer rate of 1.2 and a source rate of 1.1 give
                // about 1.0909. If the source rate is null or 0, the offer rate is used unchanged,
                // which avoids dividing by zero.
                valorCambio = (divisaOrigen.ValorCambio ?? 0m) > 0m ? (oferta.CambioDivisa ?? 1m) / (divisaOrigen.ValorCambio ?? 0m) : (oferta.CambioDivisa ?? 1m);

                // The repository applies the factor to the offer's prices. The offer header is
                // then updated and everything is committed in one SaveChanges.
                uow.Ofertas.CambioDivisa(oferta.IdOferta, valorCambio);

                uow.Ofertas.Modificar(oferta);
                uow.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the tariff prices per quantity step for the offer's lines, as computed by the
        /// repository.
        /// </summary>
        public List<PrecioEscaladoTarifa> ObtenerPreciosTarifaLineas(int idOferta)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                return uow.Ofertas.ObtenerPreciosTarifaLineas(idOferta);
            }
        }

        #endregion

        #region Oferta Multicompatible

        /// <summary>
        /// Returns the application tied to the business and process first, followed by its
        /// compatible applications sorted by description. The list is empty when no application
        /// matches.
        /// </summary>
        public List<Aplicacion> ObtenerAplicacionesCompatibles(short idNegocio, string idProceso)
        {
            List<Aplicacion> aplicaciones = new List<Aplicacion>();

            using (var uow = new RepositorioManager(new OfertasEntities())) 
            {
                // Only the first matching application is used, and its compatibility links are
                // loaded with it.
                var aplicacion = uow.Aplicaciones.SeleccionarIncluye(a => a.IdNegocio == idNegocio && a.Procesos.Select(p => p.IdProceso).Contains(idProceso), i => i.AplicacionCompatibles).FirstOrDefault();

                if (aplicacion != null) 
                {
                    var listIdCompatibles = aplicacion.AplicacionCompatibles.Select(c => c.IdAplicacionCompatible).ToList();

                    aplicaciones.Add(aplicacion);

                    // Compatible ids are restricted to the same business, so a link to another
                    // business's application is left out.
                    var compatibles = uow.Aplicaciones.Seleccionar(a => a.IdNegocio == idNegocio && listIdCompatibles.Contains(a.IdAplicacion)).OrderBy(a => a.Descripcion).ToList();

                    aplicaciones.AddRange(compatibles);
                }

                return aplicaciones;
            }
        }

        #endregion
        #region KendoGrid

        /// <summary>
        /// Creates and saves an offer from tariff rows chosen in the grid. Returns null when the
        /// table has no rows.
        /// </summary>
        public Oferta CrearOfertaSeleccionaTarifas(DataTable dtTarifasNuevaOferta, Modelo.Negocio negocio)
        {
            if (dtTarifasNuevaOferta.Rows.Count > 0)
            {


                // The client is read from the first row only, so every row is taken to belong to
                // that client.
                var clienteId = dtTarifasNuevaOferta.Rows[0]["Cliente"].ToString();

                var clientAPI = new ClienteSharedAPI();
                var cliente = clientAPI.ObtenerCliente(clienteId, false, true);

                if(cliente == null)
                {
                    throw new ApplicationException("Cliente no existe!");
                }

                // The description is the client name plus today's date, for example "Name
                // 05-03-2024".
                var descripcion = $"{cliente.Nombre} {DateTime.Now:dd-MM-yyyy}";
              
                var ofertaNueva = RellenarNuevaOferta(negocio, descripcion, cliente, false, cliente.Grupo);

                if (ofertaNueva != null)
                {
                    foreach (DataRow dr in dtTarifasNuevaOferta.Rows)
                    {
                        // Coste is cast straight to decimal, so the column must hold decimal
                        // values. A DBNull or another type makes the cast throw. An empty final
                        // client becomes null instead of an empty string.
                        var lineaNueva = new OfertaLinea()
                        {
                            CosteMaterial = (decimal)dr["Coste"],
                            FechaCreacion = ofertaNueva.FechaCreacion,
                            GrupoProducto = dr["GrupoProducto"].ToString(),
                            GrupoTecnologico = dr["GrupoTecnologico"].ToString(),
                            IdArticulo = dr["IdArticulo"].ToString(),
                            Descripcion = dr["ArticuloDescripcion"].ToString(),
                            IdClienteFinal = !string.IsNullOrEmpty(dr["ClienteFinal"].ToString()) ? dr["ClienteFinal"].ToString(): null,
                            EsArticuloPulverizado = EsRowPulverizado(dtTarifasNuevaOferta, dr),
                            UsuarioCreacion = ofertaNueva.UsuarioCreacion,
                            OfertaLineaPrecios = new List<OfertaLineaPrecio>()
                        };

                        // A price is added only for steps whose column exists in the table and is
                        // not DBNull. For example, a row with values in two of the step columns
                        // gets exactly two prices.
                        foreach (var escalado in ListaEscaladosKg.EscaladosKgPulverizados)
                        {
                            if (dtTarifasNuevaOferta.Columns.Contains(escalado.ToString()) && dr[escalado.ToString()] != DBNull.Value)
                            {
                                var precioNuevo = new OfertaLineaPrecio()
                                {
                                    IdEscaladoKg = escalado,
                                    Valor = (decimal)dr[escalado.ToString()]
                                };

                                lineaNueva.OfertaLineaPrecios.Add(precioNuevo);
                            }
                        }
                        
                        // Lines are attached to the new offer's collection so that a single Anadir
                        // and SaveChanges stores the offer, its lines and their prices together.
                        ofertaNueva.OfertaLineas.Add(lineaNueva);
                    }

                    using (var uow = new RepositorioManager(new OfertasEntities()))
                    {
                        uow.Ofertas.Anadir(ofertaNueva);
                        uow.SaveChanges();
                    }
                    return ofertaNueva;
                }
        }    
            return null;
    }

        /// <summary>
        /// A row counts as sprayed when any step marked as sprayed has a value. If any such step's
        /// column is missing from the table, the answer is false straight away. For example, with
        /// all sprayed-step columns present and one of them filled, it returns true.
        /// </summary>
        private bool EsRowPulverizado(DataTable dt, DataRow row) 
        {
            bool EsPulverizado = false;
            foreach (var escalado in ListaEscaladosKg.EscaladosKgPulverizados)
            {
                if (ListaEscaladosKg.EsEscaladoPulverizado(escalado)) 
                {
                    if (!dt.Columns.Contains(escalado.ToString()))
                        return false;

                    if (row[escalado.ToString()] != DBNull.Value)
                        EsPulverizado = true;
                }
            }
            return EsPulverizado;
        }

        /// <summary>
        /// Sets only the additional description on the tracked line and saves it.
        /// </summary>
        public void ModificarDescripcionAdicionalLineaOferta(int idOfertaLinea, string descripcion)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                var linea = uow.Ofertas.ObtenerLinea(idOfertaLinea);
                linea.DescripcionAdicional = descripcion;
                uow.SaveChanges();
            }
        }     
        
        /// <summary>
        /// Replaces the single price and the estimated amount and value together. A null argument
        /// clears that field.
        /// </summary>
        public void ModificarPrecioUnicoLineaOferta(int idOfertaLinea, decimal? precio, decimal? importeEstimado, decimal? VAEstimado)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                var linea = uow.Ofertas.ObtenerLinea(idOfertaLinea);
                linea.PrecioUnico = precio;
                linea.ImporteEstimado = importeEstimado;
                linea.VAEstimado = VAEstimado;
                uow.SaveChanges();

            }
        }

        /// <summary>
        /// The price for one quantity step is upserted or deleted. A value updates the existing
        /// price or adds a new one, while null removes the price if there is one.
        /// </summary>
        public void ModificarPrecioLineaOferta(int idOfertaLinea, short idEscaladoKg, decimal? valor, decimal? importeEstimado, decimal? VAEstimado)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                var lineaPrecio = uow.Ofertas.ObtenerLineaPrecio(idOfertaLinea, idEscaladoKg);
                if (valor != null)
                {
                    if (lineaPrecio != null)
                    {
                        lineaPrecio.Valor = (decimal)valor;
                    }
                    else
                    {
                        uow.Ofertas.AnadirLineaPrecio(new OfertaLineaPrecio()
                                                   {
                                                       IdOfertaLinea = idOfertaLinea,
                                                       IdEscaladoKg = idEscaladoKg,
                                                       Valor = (decimal)valor
                                                   });
                    }
                }
                else
                {
                    if (lineaPrecio != null)
                    {
                        uow.Ofertas.EliminarLineaPrecio(lineaPrecio);
                    }
                }

                // The line's estimated amount and value are refreshed in the same save as the
                // price change. This is skipped when the line is not found.
                var linea = uow.Ofertas.ObtenerLinea(idOfertaLinea);
                if (linea != null)
                {
                    linea.ImporteEstimado = importeEstimado;
                    linea.VAEstimado = VAEstimado;
                }

                uow.SaveChanges();
            }
        }

        /// <summary>
        /// When the line does not exist, nothing is changed and no save is attempted.
        /// </summary>
        public void ModificarCantidadEstimadaLineaOferta(int idOfertaLinea, decimal? valor, decimal? importeEstimado, decimal? VAEstimado)
        {
            using (var uow = new RepositorioManager(new OfertasEntities()))
            {
                var linea = uow.Ofertas.ObtenerLinea(idOfertaLinea);
                if (linea != null)
                {
                    linea.CantidadEstimada = valor;
                    linea.ImporteEstimado = importeEstimado;
                    linea.VAEstimado = VAEstimado;
                    uow.SaveChanges();
                }
            }
        }
        #endregion
    }
}
