/*
 * Role entity with an administrator flag, an optional RolPermiso and collections of users and
 * policies.
 */
using System.Collections.Generic;

namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class Rol
    {
        public Rol()
        {
            this.Usuarios = new HashSet<Usuario>();
            // CalculadoraPermisos reads PoliticasSeguridad without a null check, so the empty set
            // matters.
            this.PoliticasSeguridad = new HashSet<PoliticaSeguridad>();
        }

        public short IdRol { get; set; }
        public string Descripcion { get; set; }

        public bool EsAdministrador { get; set; }

        /// <summary>
        /// A null value here makes CalculadoraPermisos deny VA and cost and add no plants or
        /// assistants from this role.
        /// </summary>
        public virtual RolPermiso Permisos { get; set; }
        public virtual ICollection<Usuario> Usuarios { get; set; }
        public virtual ICollection<PoliticaSeguridad> PoliticasSeguridad { get; set; }

    }
}
