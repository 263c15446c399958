/*
 * An additive entity keyed by a short id. The constructor starts Idiomas as an empty set, so
 * per-language rows can be added without a null check.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	using System.Collections.Generic;
	
	public class Aditivo
	{

        public Aditivo()
        {

            this.Idiomas = new HashSet<Aditivo_Idioma>();

        }

        public short IdAditivo { get; set; }

        public string Descripcion { get; set; }



        public virtual ICollection<Aditivo_Idioma> Idiomas { get; set; }

    }

}
