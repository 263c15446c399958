/*
 * Links an article to a CAS entry and stores a decimal Contenido for that pairing.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	public class Articulo_CAS
	{

        public string IdArticulo { get; set; }

        public string IdCAS { get; set; }

        public decimal Contenido { get; set; }



        public virtual CAS CAS { get; set; }

    }

}
