using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Mail;
using FENREVIA.Shared.Common;
using FENREVIA.Shared.Common.Interfaces;
using FENREVIA.Shared.Negocio.Datos;
using FENREVIA.Shared.Negocio.Modelo;

namespace FENREVIA.Shared.Negocio.Dominio
{
    /// <summary>
    /// Records an outgoing e-mail in the shared database and then asks the mail service to send it
    /// by the message code.
    /// </summary>
    public class CanalNotificacionEmailServer : ICanalNotificacion
    {
        private readonly MailMessage _mensaje;
        private readonly short _idAplicacionOrigen;

        /// <summary>
        /// The message is not checked here; a null message only fails when Enviar is called.
        /// </summary>
        public CanalNotificacionEmailServer(MailMessage mensaje, Aplicaciones aplicacionOrigen)
        {
            _mensaje = mensaje;
            _idAplicacionOrigen = (short) aplicacionOrigen;
        }

        /// <summary>
        /// Returns an empty string when there is no message.
        /// </summary>
        public string InfoDestinatarios
        {
            get
            {
                return _mensaje != null
                    ? String.Format("To: {0}; CC: {1}; CCO: {2}", _mensaje.To.ToStringAddresses(),
                        _mensaje.CC.ToStringAddresses(), _mensaje.Bcc.ToStringAddresses())
                    : string.Empty;
            }
        }

        /// <summary>
        /// The record is saved before the service is called, so the service can find the message by
        /// its code; swapping the two steps would make the service look for a row that does not
        /// exist yet.
        /// </summary>
        public void Enviar()
        {
            if (_mensaje == null)
            {
                throw new ArgumentNullException("mensaje nulo");
            }

            // A message with only CC or CCO recipients is rejected as well.
            if (_mensaje.To == null || _mensaje.To.Count == 0)
            {
                throw new ArgumentNullException("Destinatarios nulo");
            }

            //Creamos el codigo único de mensaje
            var codigo = Guid.NewGuid();

            //1ro guardamos en el contexto mensaje.
            RegistrarMensaje(codigo);

            //2do llamamos al webservice de envio de mails.
            EnviarMensajeServicio(codigo);
        }

        /// <summary>
        /// Attachments are read fully into memory and stored as bytes with the message in one
        /// SaveChanges, so the message and its attachments are written together.
        /// </summary>
        private void RegistrarMensaje(Guid codigo)
        {
            // The message starts as pending; From must be set on the mail, since its address is
            // read without a null check.
            var mEmail = new MensajeEMail()
            {
                Subject = _mensaje.Subject,
                Body = _mensaje.Body,
                To = _mensaje.To.ToStringAddresses(),
                CC = _mensaje.CC.ToStringAddresses(),
                CCO = _mensaje.Bcc.ToStringAddresses(),
                Codigo = codigo,
                Estado = (short)EstadosEnvioEmail.Pendiente,
                FechaCreacion = DateTime.Now,
                IdAplicacionEnvio = _idAplicacionOrigen,
                UsuarioCreacion = Environment.UserName,
                From = _mensaje.From.Address
            };
            mEmail.Adjuntos = new List<MensajeEmail_Adjunto>();
            foreach (var adjunto in _mensaje.Attachments)
            {
                var mAdjunto = new MensajeEmail_Adjunto();
                mAdjunto.Nombre = adjunto.Name;
                mAdjunto.Datos = adjunto.ContentStream.ToByteArray();
                mEmail.Adjuntos.Add(mAdjunto);
            }
            using (var manager = new RepositorioManager(new FENREVIASharedEntities()))
            {
                manager.MensajesEmail.Anadir(mEmail);
                manager.SaveChanges();
            }
        }

        /// <summary>
        /// Being async void, Enviar does not wait for it: a failed call after the first await is
        /// logged here, and the send may still be running when Enviar returns.
        /// </summary>
        private async void EnviarMensajeServicio(Guid codigo)
        {
            //Obtenemos la Uri del servicio de envio de mails.
            var urlServicios = ConfigurationHelper.GetStringConfiguration("ServicioEnvioMailsServer");
            var urlServiciosAuthToken = ConfigurationHelper.GetStringConfiguration("ServiciosAuthToken");

            // A missing URL throws before any await, so this error reaches the caller of Enviar.
            if (string.IsNullOrEmpty(urlServicios))
            {
                throw new ApplicationException("Servicio de envio mails nulo. Indicar en configuración la URL del servicio.");
            }

            //Ejecutamos metodo POST
            //Hacemos la llamada vía HTTP POST
            //Aunque el servicio no espera recibir nada extra más allá del ID mensaje para procesar
            //Hacemos la llamada por POST para que en caso de caching y paso via servidores intermedios
            //No intenten cachear la petición.

            if (string.IsNullOrEmpty(urlServiciosAuthToken))
            {
                // Without a token the call is made anonymously; a failed HTTP status or call is
                // only logged and never thrown.
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(urlServicios);
                    client.DefaultRequestHeaders.Accept.Clear();
                    try
                    {
                        // The relative path only joins onto the base address as expected if the
                        // configured URL ends with a slash.
                        var response = await client.PostAsync(string.Format("EnvioEmail/{0}", codigo.ToString()), null);
                        if (!response.IsSuccessStatusCode)
                        {
                            Logger.Error(
                                string.Format("Error llamada al servicio de envio de correo. IdMensaje: {0}; HTTP Response: {1}; HTTP Call: {2}", codigo.ToString(), response.StatusCode, response.RequestMessage.RequestUri), null);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error(string.Format("Error llamada al servicio de envio de correo. IdMensaje: {0}; HTTP Call: {1}EnvioEmail/{0}", codigo.ToString(), urlServicios), e);
                    }
                }
            }
            else
            {
                // With a token the call is made with network credentials; any failure is logged
                // and swallowed.
                using (var client = new System.Net.WebClient())
                {
                    // The URL is joined by plain concatenation, so the configured value must end
                    // with a slash.
                    var uriLlamada = string.Format("{0}EnvioEmail/{1}", urlServicios,  codigo.ToString()) ;
                    client.Credentials = HttpHelper.GetNetworkCredentials(urlServiciosAuthToken);
                    client.Headers[System.Net.HttpRequestHeader.Accept] = "application/json";

                    try
                    {
                        client.UploadString(uriLlamada, string.Empty);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(string.Format("Error llamada al servicio de envio de correo. IdMensaje: {0}; HTTP Call: {1}", codigo.ToString(),uriLlamada), e);
                    }
                }
            }
        }
    }
}
