/*
 * Holds one application of a business, together with its process links and the applications
 * compatible with it.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System.Collections.Generic;
    
    /// <summary>
    /// Application (use) of a business; its processes and compatible applications hang from it.
    /// </summary>
    public class Aplicacion
    {
        /// <summary>
        /// Both collections start empty, so a new instance can take links without a null check.
        /// </summary>
        public Aplicacion()
        {
            this.Procesos = new HashSet<Aplicacion_Proceso>();
            this.AplicacionCompatibles = new HashSet<Aplicacion_AplicacionCompatible>();
        }
    
        public short IdAplicacion { get; set; }
        public short IdNegocio { get; set; }
        public string Descripcion { get; set; }
        public bool EsArticuloPulverizado { get; set; }
    
        public virtual ICollection<Aplicacion_Proceso> Procesos { get; set; }
        public virtual ICollection<Aplicacion_AplicacionCompatible> AplicacionCompatibles { get; set; }
    }
}
