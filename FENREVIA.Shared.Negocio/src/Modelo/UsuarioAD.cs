/*
 * User record holding identifier, name and email as strings.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class UsuarioAD
    {
        public string Usuario { get; set; }
        public string Nombre { get; set; }
        public string Email { get; set; }
    }
}
