/*
 * Computes material costs for articles in two ways. One asks a supplied article API and converts
 * Czech-plant costs from CZK to EUR. The other builds its own ArticuloSharedAPI and caches
 * positive results in a process-wide cache keyed by all of its inputs. It also derives value added
 * from a price and a cost, either as an amount or as a percentage of the price.
 */
namespace FENREVIA.Ofertas.Negocio
{
   using System;
   using System.Collections.Concurrent;
   using System.Collections.Generic;

   using FENREVIA.Shared.Negocio.API;

   public class CalculadoraCoste
   {
      #region  Fields

      /// <summary>
      /// Static, so shared by every instance for the life of the process; entries are never removed
      /// and concurrent requests may write the same key.
      /// </summary>
      private static ConcurrentDictionary<string, decimal> cacheCoste = new ConcurrentDictionary<string, decimal>();

      #endregion

      #region  Public Methods and Operators

      public decimal CalcularCosteMaterial(IArticuloSharedAPI api, string idArticulo, short idPlanta, out string warnings)
      {
         var result = api.CosteMateriales(idArticulo, idPlanta, out warnings);
         // Only positive costs from the Czech plant are converted; a zero or negative result is
         // returned unconverted.
         if (idPlanta == (short)Plantas.Czech && result > 0.0m)
         {
            DivisaSharedAPI divAPI = new DivisaSharedAPI();
            result = divAPI.ObtenerImporteOtraDivisa(result, "CZK", "EUR");
         }
         return result;
      }

      public decimal CalcularCosteMaterial(
         string idArticulo,
         string tipoCoste,
         string estructura,
         DateTime? fecha,
         bool usaDetalle,
         decimal? porcentajeMerma)
      {
         decimal costeMaterial = 0.0m;

         // A null fecha keys on today's date, so those entries are per calendar day. A null merma
         // keys as 0.05 while the API still receives null, and merma is rounded to two decimals in
         // the key.
         string idKey = string.Format(
            "{0}_{1}_{2}_{3:yyyyMMdd}_{4}_{5:#0.00}",
            idArticulo,
            tipoCoste,
            estructura,
            fecha ?? DateTime.Now,
            usaDetalle,
            porcentajeMerma ?? 0.05m);

         if (cacheCoste.ContainsKey(idKey))
         {
            costeMaterial = cacheCoste[idKey];
         }
         else
         {
            ArticuloSharedAPI api = new ArticuloSharedAPI();
            string warnings = null;
            var idPlanta = api.ObtenerPlanta(idArticulo);
            costeMaterial = api.CosteMateriales(idArticulo, idPlanta, tipoCoste, estructura, fecha, usaDetalle, porcentajeMerma, out warnings);

            // Zero or negative costs are not cached, so they are fetched again on every call.
            if (costeMaterial > 0.0m)
            {
               cacheCoste[idKey] = costeMaterial;
            }
         }

         return costeMaterial;
      }

      public decimal? CalcularVA(decimal? precio, decimal? coste, bool cantidadVA)
      {
         decimal? va = null;

         if (precio != null && coste != null && coste > 0.0m && precio > 0.0m)
         {
            if (cantidadVA)
            {
               va = precio.Value - coste.Value;
            }
            else
            {
               // Percentage of the price: precio 10 and coste 8 give 2 as an amount or 20 as a
               // percentage.
               va = 100 * (precio.Value - coste.Value) / precio.Value;
            }
         }

         return va;
      }

      #endregion
   }
}
