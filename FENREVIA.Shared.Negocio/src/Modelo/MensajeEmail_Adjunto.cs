/*
 * Attachment row tied by IdMensajeEmail to its message, with a name and raw bytes.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class MensajeEmail_Adjunto
    {
        public int IdMensajeEmailAdjunto { get; set; }
        public int IdMensajeEmail { get; set; }
        public string Nombre { get; set; }
        public byte[] Datos { get; set; }
    }
}
