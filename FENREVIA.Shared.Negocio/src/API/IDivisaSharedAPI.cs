/*
 * Contract for listing currencies, fetching one, and converting an amount between two currency
 * codes.
 */
using FENREVIA.Shared.Negocio.Modelo;
using System.Collections.Generic;

namespace FENREVIA.Shared.Negocio.API
{
	public interface IDivisaSharedAPI
	{
		List<Moneda> ObtenerDivisas();
		Moneda ObtenerDivisa(string divisa);
		/// <summary>
		/// With both defaults left out, the amount is converted from EUR to EUR.
		/// </summary>
		decimal ObtenerImporteOtraDivisa(decimal importe, string divisaOrigen = "EUR", string divisaDestino = "EUR");
	}
}
