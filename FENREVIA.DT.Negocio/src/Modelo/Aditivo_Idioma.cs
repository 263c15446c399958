/*
 * Join entity that pairs one additive with one language and holds that pair's Descripcion, with
 * navigations back to both ends.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	public class Aditivo_Idioma
	{

        public short IdAditivo { get; set; }

        public string IdIdioma { get; set; }

        public string Descripcion { get; set; }



        public virtual Aditivo Aditivo { get; set; }

        public virtual Idioma Idioma { get; set; }

    }

}
