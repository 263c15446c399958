/*
 * Entity with an int IdUsuario, a NombreUsuario and a Nombre. Its Roles set starts empty, so roles
 * can be added straight away.
 */
using System.Collections.Generic;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class Usuario
    {
        public Usuario()
        {
            Roles = new HashSet<Rol>();
        }

        public int IdUsuario { get; set; }
        public string NombreUsuario { get; set; }
        public string Nombre { get; set; }

        public virtual ICollection<Rol> Roles { get; set; }
    }
}
