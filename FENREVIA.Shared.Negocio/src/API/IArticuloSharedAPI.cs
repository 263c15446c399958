/*
 * Contract for reading articles, lots, product groups and display codes, and for computing
 * material costs. Most lookups come in pairs, a plain one and an M3 one, with the same parameters.
 * The two cost overloads return a decimal and pass back text through the warnings out parameter.
 * One cost overload takes only the article and plant. The other also takes cost type, structure,
 * an optional date, a detail flag and an optional waste percentage.
 */
using FENREVIA.Shared.Negocio.Modelo;
using System;
using System.Collections.Generic;

namespace FENREVIA.Shared.Negocio.API
{
	public interface IArticuloSharedAPI
	{
		decimal CosteMateriales(string codigoArticulo, Int16 idPlanta, out string warnings);
        decimal CosteMateriales(string codigoArticulo, short idPlanta, string tipoCoste, string estructura, DateTime? fecha, bool usaDetalle, decimal? porcentajeMerma, out string warnings);
		IEnumerable<Articulo> GetFiltroArticulos(string filtro);
		IEnumerable<Articulo> GetFiltroArticulosM3(string filtro);
		Articulo ObtenerArticulo(string idArticulo);
		Articulo ObtenerArticuloM3(string idArticulo);
		Articulo ObtenerArticuloPorPatron(string filtro);
		Articulo ObtenerArticuloPorPatronM3(string filtro);
        Int16 ObtenerPlanta(string codigoArticulo);
		IEnumerable<ArticuloLote> SeleccionarLotesM3(string idArticulo, string lote);
		ArticuloLote ObtenerLoteM3(string idArticulo, string lote);
		IEnumerable<vw_GrupoProducto> SeleccionarGrupoProducto(string filtro);
		vw_GrupoProducto ObtenerGrupoArticulo(string grupoProducto);
		string NombreComercial(string codigoArticulo, string grupoTecnologico, string grupoProducto, string descripcionArticulo);
        string NombreComercial(string codigoArticulo, string grupoTecnologico, string subgrupoTecnologico, string grupoProducto, string descripcionArticulo);
		string CodigoArticuloInterno(string idArticulo);
		string CodigoArticuloInterno(string idArticulo, string planta);
		string CodigoArticuloAlbaran(string codigoArticulo);
	}
}
