/*
 * Classification row that ties a CAS id to a classification type and a norm. Only the type and the
 * norm have navigation properties; IdCAS is a bare key.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	public class Clasificacion
	{

        public short IdClasificacion { get; set; }

        public string IdCAS { get; set; }

        public short IdTipoClasificacion { get; set; }

        public string IdNorma { get; set; }

        public string Descripcion { get; set; }



        public virtual TipoClasificacion TipoClasificacion { get; set; }

        public virtual Norma Norma { get; set; }

    }

}
