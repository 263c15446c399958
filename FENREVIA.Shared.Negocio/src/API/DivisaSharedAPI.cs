/*
 * Reads currencies and converts amounts between them, using each Moneda's ValorCambio as the
 * factor to euros.
 */
using FENREVIA.Shared.Negocio.Datos;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.Shared.Negocio.Modelo;

namespace FENREVIA.Shared.Negocio.API
{
    public class DivisaSharedAPI : IDivisaSharedAPI
    {
        public List<Moneda> ObtenerDivisas()
        {
            using (var repo = new RepositorioManager(new Modelo.FENREVIASharedEntities()))
            {
                return repo.Monedas.SeleccionarTodos().OrderBy(a => a.Divisa).ToList();
            }
        }

        public Moneda ObtenerDivisa(string divisa)
        {
            using (var repo = new RepositorioManager(new Modelo.FENREVIASharedEntities()))
            {
                return repo.Monedas.Seleccionar(m => m.Divisa == divisa).FirstOrDefault();
            }
        }

        /// <summary>
        /// Converts through euros: the amount is multiplied by the origin rate and then divided by
        /// the destination rate, and EUR on either side skips that step. For example, 100 from a
        /// currency with rate 0.9 to one with rate 1.2 gives 100 × 0.9 = 90, then 90 / 1.2 = 75.
        /// </summary>
        public decimal ObtenerImporteOtraDivisa(decimal importe, string divisaOrigen = "EUR", string divisaDestino = "EUR")
        {
            decimal result = importe;

            if (divisaOrigen != "EUR")
            {
                var divOrigen = ObtenerDivisa(divisaOrigen);
                // An unknown origin currency leaves the amount unconverted, and a null origin rate
                // counts as 1.
                if (divOrigen != null)
                {
                    result = result * (divOrigen.ValorCambio ?? 1);
                }
            }

            if (divisaDestino != "EUR")
            {
                var divDestino = ObtenerDivisa(divisaDestino);
                if (divDestino != null)
                {
                    // A known destination with a missing, zero or negative rate yields 0 instead
                    // of being divided by.
                    if (divDestino.ValorCambio != null && divDestino.ValorCambio > 0)
                    {
                        result = result / divDestino.ValorCambio ?? 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            return result;
        }

    }
}
