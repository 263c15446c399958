/*
 * Named policy linked many-to-many with Rol; the names end up in PoliticasAcceso.
 */
using System.Collections.Generic;

namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class PoliticaSeguridad
    {
        public PoliticaSeguridad()
        {
            this.Roles = new HashSet<Rol>();
        }

        public int IdPoliticaSeguridad { get; set; }
        public string Nombre { get; set; }

        public virtual ICollection<Rol> Roles { get; set; }
    }
}
