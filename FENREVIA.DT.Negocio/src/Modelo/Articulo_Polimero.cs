/*
 * Links an article to a polymer, with optional SolidezIntemperie minimum and maximum values that
 * stay null when absent.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	using System;
	
	public class Articulo_Polimero
	{

        public string IdArticulo { get; set; }

        public short IdPolimero { get; set; }

        public Nullable<int> SolidezIntemperieMin { get; set; }

        public Nullable<int> SolidezIntemperieMax { get; set; }



        public virtual Polimero Polimero { get; set; }

    }

}
