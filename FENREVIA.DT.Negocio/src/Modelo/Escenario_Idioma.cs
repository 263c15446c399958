/*
 * Per-language text for a scenario, keyed by IdEscenario and IdIdioma, which also carries a binary
 * Documento as a byte array.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	public class Escenario_Idioma
	{

        public short IdEscenario { get; set; }

        public string IdIdioma { get; set; }

        public string Descripcion { get; set; }

        public byte[] Documento { get; set; }



        public virtual Escenario Escenario { get; set; }

        public virtual Idioma Idioma { get; set; }

    }

}
