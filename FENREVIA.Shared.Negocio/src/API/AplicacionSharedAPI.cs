/*
 * Exposes application-level lookups over an injected Entity Framework DbContext. The environment
 * name is delegated to ConnectionHelper with that context, while the current operating-system
 * user's display name is resolved through UsuarioSharedAPI.
 */
using FENREVIA.Shared.Common;
using FENREVIA.Shared.Negocio.Datos;
using FENREVIA.Shared.Negocio.Dominio;
using FENREVIA.Shared.Negocio.Modelo;

namespace FENREVIA.Shared.Negocio.API
{
    public class AplicacionSharedAPI : IAplicacionSharedAPI
    {
        private readonly System.Data.Entity.DbContext _contexto;

        public AplicacionSharedAPI(System.Data.Entity.DbContext contexto)
        {
            _contexto = contexto;
        }

        public string ObtenerEntornoAplicacion()
        {
            return ConnectionHelper.ObtenerEntornoAplicacion(_contexto);
        }

        public string ObtenerNombreUsuario()
        {
            string nombreUsuario = System.Environment.UserName;
            var api = new UsuarioSharedAPI();
            UsuarioAD u = api.ObtenerUsuario(nombreUsuario);
            if (u != null)
            {
                return u.Nombre;
            }
            // Falls back to the raw login name when no user record matches it.
            return nombreUsuario;
        }
    }
}
