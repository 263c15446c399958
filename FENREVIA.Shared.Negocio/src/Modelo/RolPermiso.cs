/*
 * Permission record of one role: VA and cost flags plus the plants and assistants it grants.
 */
using System.Collections.Generic;

namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class RolPermiso
    {
        public RolPermiso()
        {
            this.Asistentes = new HashSet<Asistente>();
            // Empty sets let CalculadoraPermisos call ToList on them without a null check.
            this.Plantas = new HashSet<Planta>();
        }

        public short IdRol { get; set; }
        public bool PermiteVA { get; set; }
        public bool PermiteCoste { get; set; }

        public virtual Rol Rol { get; set; }
        public virtual ICollection<Asistente> Asistentes { get; set; }
        public virtual ICollection<Planta> Plantas { get; set; }
        
    }
}
