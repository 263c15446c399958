/*
 * Email message entity holding addresses, subject and body as strings. It also keeps creation date
 * and user, a nullable state, error text, an optional send date and its attachments.
 */
using System;
using System.Collections.Generic;

namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class MensajeEMail
    {
        public MensajeEMail()
        {
            // Starting with an empty set lets attachments be added before saving without a null
            // check.
            this.Adjuntos = new HashSet<MensajeEmail_Adjunto>();
        }

        public int IdMensajeEmail { get; set; }
        public System.Guid Codigo { get; set; }
        public short IdAplicacionEnvio { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string CC { get; set; }
        public string CCO { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public string UsuarioCreacion { get; set; }
        public Nullable<short> Estado { get; set; }
        public string Error { get; set; }
        /// <summary>
        /// FechaEnvio is nullable while FechaCreacion is not, so a message can exist without a send
        /// date.
        /// </summary>
        public Nullable<System.DateTime> FechaEnvio { get; set; }

        public virtual ICollection<MensajeEmail_Adjunto> Adjuntos { get; set; }
    }
}
