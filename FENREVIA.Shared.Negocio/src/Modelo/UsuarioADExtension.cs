/*
 * Name and email attached to a Usuario through the same IdUsuario.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class UsuarioADExtension
    {
        public short IdUsuario { get; set; }
        public string Nombre { get; set; }
        public string Email { get; set; }
    }
}
