/*
 * Scenario entity keyed by a short id and a Codigo. The constructor starts both collections empty,
 * so related CAS entries and per-language texts can be added without null checks.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	using System.Collections.Generic;
	
	public class Escenario
	{

        public Escenario()
        {

            this.CAS = new HashSet<CAS>();

            this.Escenario_Idioma = new HashSet<Escenario_Idioma>();

        }

        public short IdEscenario { get; set; }

        public string Codigo { get; set; }

 

        public virtual ICollection<CAS> CAS { get; set; }

        public virtual ICollection<Escenario_Idioma> Escenario_Idioma { get; set; }

    }

}
