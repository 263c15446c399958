/*
 * Links an article id to a short SVHC id, with a navigation to that SVHC row.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	public class Articulo_SVHC
	{

        public string IdArticulo { get; set; }

        public short IdSVHC { get; set; }



        public virtual SVHC SVHC { get; set; }

    }

}
