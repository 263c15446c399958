/*
 * Entity keyed by IdIdioma. The flags AplicaFichaTecnica, AplicaHojaSeguridad and
 * AplicaCertificado mark where the language applies, and the Escenario_Idioma collection starts
 * empty.
 */
using System.Collections.Generic;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class Idioma
    {
        public Idioma()
        {
            this.Escenario_Idioma = new HashSet<Escenario_Idioma>();
        }
        public string IdIdioma { get; set; }
        public string Descripcion { get; set; }
        public bool AplicaFichaTecnica { get; set; }
        public bool AplicaHojaSeguridad { get; set; }
        public bool AplicaCertificado { get; set; }
    
        public virtual ICollection<Escenario_Idioma> Escenario_Idioma { get; set; }
    }
}
