/*
 * CAS entity keyed by a string IdCAS and optionally tied to one Escenario through a nullable id.
 * The constructor starts Articulos as an empty set, so article links can be added right away.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	using System;
	using System.Collections.Generic;
	
	public class CAS
	{

        public CAS()
        {

            this.Articulos = new HashSet<Articulo_CAS>();

        }

        public string IdCAS { get; set; }

        public string Descripcion { get; set; }

        public string NumeroEC { get; set; }

        public Nullable<short> IdEscenario { get; set; }



        public virtual ICollection<Articulo_CAS> Articulos { get; set; }

        public virtual Escenario Escenario { get; set; }

    }

}
