/*
 * Turns a material cost into minimum and recommended prices per kg tier by applying the configured
 * criteria in sequence, each one reading and overwriting the prices held in a single
 * DatosPrecioCalculado. Recommended prices come from a catalog dictionary when one is supplied;
 * otherwise they are calculated the same way as the minimum. Every criterion after the base one is
 * gated by ContieneCriterio and looks up its rows in ConfiguracionCalculo by tier and price type.
 * When a currency other than EUR is requested, costs and calculated prices are multiplied by the
 * exchange rate at the end.
 */
namespace FENREVIA.Ofertas.Negocio
{
   using System;
   using System.Collections.Generic;
   using System.Linq;

   using FENREVIA.Ofertas.Negocio.Datos;
   using FENREVIA.Ofertas.Negocio.Modelo;
   using FENREVIA.Ofertas.Recursos.Textos;

   public class CalculadoraPrecio
   {
      #region  Public Methods and Operators

      public DatosPrecioCalculado CalcularPrecios(
         ParametrosCalculoPrecio parametros,
         decimal costeMaterial,
         string warningsCosteMaterial,
         Dictionary<short, decimal> precioRecomendado,
         ConfiguracionCalculo configCalculo)
      {
         DatosPrecioCalculado precios = new DatosPrecioCalculado(costeMaterial);
         precios.FechaCalculo = DateTime.Now;
         precios.WarningsCosteMaterial = warningsCosteMaterial;

         // A non-empty catalog dictionary is used as is and marks the result as catalog pricing,
         // which later exempts it from currency conversion.
         if (precioRecomendado != null && precioRecomendado.Keys.Count > 0)
         {
            precios.Recomendado = precioRecomendado;
            precios.EsPrecioCatalogo = true;
         }
         else
         {
            this.CalcularPrecioTipoPrecio(parametros, precios, configCalculo, (short)Precios.Recomendado);
         }

         this.CalcularPrecioTipoPrecio(parametros, precios, configCalculo, (short)Precios.Minimo);

         // Conversion runs after all criteria, so the criteria work on unconverted values; a 10.00
         // price at rate 1.10 becomes 11.00. Catalog recommended prices are left unconverted.
         if (!string.IsNullOrEmpty(parametros.Moneda) && parametros.Moneda != "EUR")
         {
            this.AplicarCambioMoneda(precios.Coste, parametros.MonedaValorCambio);
            this.AplicarCambioMoneda(precios.Minimo, parametros.MonedaValorCambio);
            if (!precios.EsPrecioCatalogo)
            {
               this.AplicarCambioMoneda(precios.Recomendado, parametros.MonedaValorCambio);
            }

            precios.CosteMaterial = precios.CosteMaterial * parametros.MonedaValorCambio;
         }

         return precios;
      }

      #endregion

      #region Methods

      /// <summary>
      /// Criteria run only when the material cost has no warnings, in a fixed order whose results
      /// feed each other: base, polymer, distributor increment, kg-tier adjustment, area, then
      /// commission increment. Reordering changes which adjustments the derived tiers inherit.
      /// </summary>
      private void CalcularPrecioTipoPrecio(ParametrosCalculoPrecio parametros, DatosPrecioCalculado precios, ConfiguracionCalculo configCalculo, short tipoPrecio)
      {
         if (string.IsNullOrEmpty(precios.WarningsCosteMaterial))
         {
            // Calcular Base
            this.CalcularCriterioBase(parametros, precios, configCalculo, tipoPrecio);

            // Calcular Polimero
            this.CalcularCriterioPolimero(parametros, precios, configCalculo, tipoPrecio);

            // Calcular Distribuidor
            this.CalcularCriterioDistribuidor(parametros, precios, configCalculo, tipoPrecio);

            // Calcular Ajuste
            this.CalcularCriterioAjusteEscaladoKg(parametros, precios, configCalculo, tipoPrecio);

            // Calcular Areas
            this.CalcularCriterioArea(parametros, precios, configCalculo, tipoPrecio);

            // Incremento Comisionista
            this.CalcularCriterioComisionista(parametros, precios, configCalculo, tipoPrecio);
         }
      }

      private void AplicarCambioMoneda(Dictionary<short, decimal> precios, decimal monedaValorCambio)
      {
         // Only tiers listed in ListaEscaladosKg and present in the dictionary are multiplied;
         // other keys are left untouched.
         foreach (var escaladoKg in ListaEscaladosKg.EscaladosKg)
         {
            if (precios.ContainsKey(escaladoKg))
            {
               precios[escaladoKg] = precios[escaladoKg] * monedaValorCambio;
            }
         }
      }

      private void CalcularCriterioBase(ParametrosCalculoPrecio parametros, DatosPrecioCalculado precios, ConfiguracionCalculo configCalculo, short tipoPrecio)
      {
         foreach (var escaladoKg in ListaEscaladosKg.EscaladosKg)
         {
            // Picks the cost band for this tier's cost; a missing band (null or zero) aborts the
            // whole calculation, with the cost in the message.
            var idEscaladoCoste = configCalculo.ObtenerEscaladoCoste(precios.Coste[escaladoKg]);
            if ((idEscaladoCoste ?? 0) == 0)
            {
               throw new System.ApplicationException(string.Format(Mensajes.NoExisteEscaladoCosteConfigurado, precios.Coste[escaladoKg]));
            }

            // Takes the first row matching tier, cost band, application and price type. When none
            // matches, the result is null and is still passed to AsignarPrecio, unlike the polymer
            // and area steps, which skip null results.
            var valor = configCalculo.ValoresBase.Where(v => v.IdEscaladoKg == escaladoKg && v.IdCalculo_EscaladoCoste == idEscaladoCoste && v.IdAplicacion == parametros.IdAplicacion && v.IdTipoPrecio == tipoPrecio).FirstOrDefault();
            var calculo = this.CalcularValorCriterioBase(parametros, precios.Coste[escaladoKg], valor);
            precios.AsignarPrecio(escaladoKg, calculo, tipoPrecio);
         }
      }

      private void CalcularCriterioPolimero(ParametrosCalculoPrecio parametros, DatosPrecioCalculado precios, ConfiguracionCalculo configCalculo, short tipoPrecio)
      {
         if (configCalculo.ContieneCriterio((short)Criterios.Polimero))
         {
            foreach (var escaladoKg in ListaEscaladosKg.EscaladosKg)
            {
               // Polymer rows are matched only by tier and price type, not by application.
               var valor = configCalculo.ValoresPolimeros.Where(v => v.IdEscaladoKg == escaladoKg && v.IdTipoPrecio == tipoPrecio).FirstOrDefault();
               var calculo = this.CalcularValorPolimero(parametros, precios, escaladoKg, tipoPrecio, valor);

               if (calculo != null)
               {
                  precios.AsignarPrecio(escaladoKg, calculo, tipoPrecio);
               }
            }
         }
      }

      private void CalcularCriterioDistribuidor(ParametrosCalculoPrecio parametros, DatosPrecioCalculado precios, ConfiguracionCalculo configCalculo, short tipoPrecio)
      {
         if (configCalculo.ContieneCriterio((short)Criterios.Distribuidor))
         {
            // Applied in one call rather than per tier, using the non-distributor increment from
            // the parameters.
            precios.AplicarIncrementoPorcentaje(parametros.IncrementoNoDistribuidor, tipoPrecio);
         }
      }

      private void CalcularCriterioAjusteEscaladoKg(ParametrosCalculoPrecio parametros, DatosPrecioCalculado precios, ConfiguracionCalculo configCalculo, short tipoPrecio)
      {
         if (configCalculo.ContieneCriterio((short)Criterios.AjusteEscaladoKg))
         {
            // The adjustment needs a base tier; without one the calculation stops with an
            // exception.
            if (configCalculo.Calculo.IdEscaladoKgBase == null)
            {
               throw new System.ApplicationException(Mensajes.NoExisteEscaladoBaseAjusteKg);
            }

            // The base tier keeps its price from the earlier steps, and every other tier is
            // recomputed from its neighbour nearer the base, so adjustments chain. With tiers 1 to
            // 5 and base 3, tier 2 comes from 3 and tier 1 from 2, while tier 4 comes from 3 and
            // tier 5 from 4. A +5% step on a base price of 10 gives 10.5, then 11.025.
            var escaladoBase = configCalculo.Calculo.IdEscaladoKgBase.Value;
            var escaladoAnterior = escaladoBase;

            // ordenar escaladoKg descendente desde base
            foreach (var escaladoKg in ListaEscaladosKg.EscaladosKg.Where(e => e < escaladoBase).OrderByDescending(e => e))
            {
               var valor = configCalculo.ValoresAjusteEscaladoKg.Where(v => v.IdEscaladoKg == escaladoKg && v.IdAplicacion == parametros.IdAplicacion && v.IdTipoPrecio == tipoPrecio).FirstOrDefault();
               var calculo = this.CalcularValorAjusteKg(parametros, precios, escaladoAnterior, tipoPrecio, valor);
               // Unlike the polymer and area steps, the result is assigned even when null.
               precios.AsignarPrecio(escaladoKg, calculo, tipoPrecio);
               escaladoAnterior = escaladoKg;
            }

            // Reset so the upward pass also starts from the base tier.
            escaladoAnterior = escaladoBase;

            foreach (var escaladoKg in ListaEscaladosKg.EscaladosKg.Where(e => e > escaladoBase).OrderBy(e => e))
            {
               var valor = configCalculo.ValoresAjusteEscaladoKg.Where(v => v.IdEscaladoKg == escaladoKg && v.IdAplicacion == parametros.IdAplicacion && v.IdTipoPrecio == tipoPrecio).FirstOrDefault();
               var calculo = this.CalcularValorAjusteKg(parametros, precios, escaladoAnterior, tipoPrecio, valor);
               precios.AsignarPrecio(escaladoKg, calculo, tipoPrecio);
               escaladoAnterior = escaladoKg;
            }
         }
      }

      private void CalcularCriterioArea(ParametrosCalculoPrecio parametros, DatosPrecioCalculado precios, ConfiguracionCalculo configCalculo, short tipoPrecio)
      {
         if (configCalculo.ContieneCriterio((short)Criterios.Area))
         {
            foreach (var escaladoKg in ListaEscaladosKg.EscaladosKg)
            {
               var valor = configCalculo.ValoresAreas.Where(v => v.IdEscaladoKg == escaladoKg && v.IdTipoPrecio == tipoPrecio).FirstOrDefault();
               var calculo = this.CalcularValorArea(parametros, precios, escaladoKg, tipoPrecio, valor);
               if (calculo != null)
               {
                  precios.AsignarPrecio(escaladoKg, calculo, tipoPrecio);
               }
            }
         }
      }

      private void CalcularCriterioComisionista(ParametrosCalculoPrecio parametros, DatosPrecioCalculado precios, ConfiguracionCalculo configCalculo, short tipoPrecio)
      {
         if (configCalculo.ContieneCriterio((short)Criterios.Comisionista))
         {
            // Applied last, so it acts on the price left by all other criteria.
            precios.AplicarIncrementoPorcentaje(parametros.Comision, tipoPrecio);
         }
      }

      /// <summary>
      /// Adjusts the tier's current price of this type: Incremento adds Valor, and Porcentaje adds
      /// Valor percent (20 with 5 gives 21). A missing row, a missing price or any other value type
      /// gives null, which the caller skips.
      /// </summary>
      private decimal? CalcularValorArea(ParametrosCalculoPrecio parametros, DatosPrecioCalculado precios, short idEscaladoKg, short tipoPrecio, Calculo_Area valorArea)
      {
         int percent = 100;
         decimal? precio = precios.ObtenerPrecio(idEscaladoKg, tipoPrecio);
         if (valorArea != null && precio != null)
         {
            switch (valorArea.IdTipoValor)
            {
               case (short)TiposValor.Incremento:
                  return precio + valorArea.Valor;
               case (short)TiposValor.Porcentaje:
                  var valorAreaImporte = (precio * valorArea.Valor) / percent;
                  return precio + valorAreaImporte;
               default:
                  return null;
            }
         }

         return null;
      }

      /// <summary>
      /// Same rules as the area calculation, applied to polymer rows.
      /// </summary>
      private decimal? CalcularValorPolimero(ParametrosCalculoPrecio parametros, DatosPrecioCalculado precios, short idEscaladoKg, short tipoPrecio, Calculo_Polimero valorPolimero)
      {
         int percent = 100;
         decimal? precio = precios.ObtenerPrecio(idEscaladoKg, tipoPrecio);
         if (valorPolimero != null && precio != null)
         {
            switch (valorPolimero.IdTipoValor)
            {
               case (short)TiposValor.Incremento:
                  return precio + valorPolimero.Valor;
               case (short)TiposValor.Porcentaje:
                  var valorPolimeroImporte = (precio * valorPolimero.Valor) / percent;
                  return precio + valorPolimeroImporte;
               default:
                  return null;
            }
         }

         return null;
      }

      /// <summary>
      /// Reads the neighbouring tier's price rather than that of the tier being set, which is what
      /// chains the adjustment outward from the base. It returns null on a missing row, a missing
      /// price or an unknown type.
      /// </summary>
      private decimal? CalcularValorAjusteKg(ParametrosCalculoPrecio parametros, DatosPrecioCalculado precios, short escaladoAnterior, short idTipoPrecio, Calculo_EscaladoKg valorAjuste)
      {
         int percent = 100;
         decimal? precio = precios.ObtenerPrecio(escaladoAnterior, idTipoPrecio);

         if (valorAjuste != null && precio != null)
         {
            switch (valorAjuste.IdTipoValor)
            {
               case (short)TiposValor.Incremento:
                  return precio + valorAjuste.Valor;
               case (short)TiposValor.Porcentaje:
                  var calcValor = (precio * valorAjuste.Valor) / percent;
                  return precio + calcValor;
               default:
                  return null;
            }
         }

         return null;
      }

      /// <summary>
      /// Works from the tier's cost, not a price. Incremento adds Valor, Porcentaje adds Valor
      /// percent of the cost (50 with 10 gives 55), and ValorFinal replaces the cost with Valor; no
      /// row or any other type gives null.
      /// </summary>
      private decimal? CalcularValorCriterioBase(ParametrosCalculoPrecio parametros, decimal coste, Calculo_Valores valor)
      {
         if (valor != null)
         {
            switch (valor.IdTipoValor)
            {
               case (short)TiposValor.Incremento:
                  return coste + valor.Valor;
               case (short)TiposValor.Porcentaje:
                  return coste + (coste * valor.Valor) / 100;
               case (short)TiposValor.ValorFinal:
                  return valor.Valor;
               default:
                  return null;
            }
         }

         return null;
      }
      #endregion
   }
}
