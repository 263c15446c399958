/*
 * One quality-control row for an article and lot. It holds a parameter name, an optional decimal
 * Valor, an Especificacion text with optional numeric bounds, and a short Orden. It has no
 * navigation properties, so related data must be looked up by IdArticulo.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
	using System;
	
	public class ControlCalidad
	{

        public int IdControlCalidad { get; set; }

        public string IdArticulo { get; set; }

        public string Lote { get; set; }

        public short Orden { get; set; }

        public string Parametro { get; set; }

        public Nullable<decimal> Valor { get; set; }

        public string Especificacion { get; set; }

        public Nullable<decimal> EspecificacionDesde { get; set; }

        public Nullable<decimal> EspecificacionHasta { get; set; }

        public string DescripcionLarga { get; set; }

    }

}
