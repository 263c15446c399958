/*
 * Application user holding roles, an optional per-user permission record and an optional
 * UsuarioADExtension.
 */
using System.Collections.Generic;

namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class Usuario
    {
        public Usuario()
        {
            // Roles starts empty rather than null, which CalculadoraPermisos treats as a user with
            // no roles.
            this.Roles = new HashSet<Rol>();
        }

        public short IdUsuario { get; set; }
        public string NombreUsuario { get; set; }        
        public string Descripcion { get; set; }

        /// <summary>
        /// With this null and no roles, CalculadoraPermisos grants no access.
        /// </summary>
        public virtual UsuarioPermiso Permisos { get; set; }
        public virtual ICollection<Rol> Roles { get; set; }
        public virtual UsuarioADExtension UsuarioADExtension { get; set; }
        
    }
}
