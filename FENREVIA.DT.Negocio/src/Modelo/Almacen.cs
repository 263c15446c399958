/*
 * Warehouse entity tied to a single plant through IdPlanta and its Planta navigation.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	public class Almacen
	{

        public short IdAlmacen { get; set; }

        public short IdPlanta { get; set; }



        public virtual Planta Planta { get; set; }

    }

}
