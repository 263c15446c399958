/*
 * Turns a stored user, found by login name, into a UsuarioAD carrying the login, the display name
 * and the email.
 */
using FENREVIA.Shared.Negocio.Datos;
using FENREVIA.Shared.Negocio.Modelo;
using System.Linq;

namespace FENREVIA.Shared.Negocio.API
{
    public class UsuarioSharedAPI
    {
        public UsuarioAD ObtenerUsuario(string loginUsuario)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // The extension row is loaded together with the user because it holds the email.
                // Without that row Email is null, and an unknown login returns null.
                var usuario = repo.Usuarios.SeleccionarIncluye(u => u.NombreUsuario == loginUsuario, u => u.UsuarioADExtension).FirstOrDefault();

                if (usuario != null)
                {
                    return new UsuarioAD
                    {
                        Usuario = usuario.NombreUsuario,
                        Nombre = usuario.Descripcion,
                        Email = usuario.UsuarioADExtension?.Email
                    };
                }

                return null;
            }
        }
    }
}
