namespace FENREVIA.Ofertas.Negocio
{
   using System.Collections.Generic;
   using System.Linq;

   using FENREVIA.Ofertas.Negocio.Modelo;

   /// <summary>
   /// Holds the calculation header and its value tables, and answers the price calculator's two
   /// lookups: whether a criterion is enabled and which cost band a cost falls into.
   /// </summary>
   public class ConfiguracionCalculo
   {
      public Calculo Calculo { get; set; }
      public List<Calculo_Valores> ValoresBase { get; set; }
      public List<Calculo_EscaladoKg> ValoresAjusteEscaladoKg { get; set; }
      public List<Calculo_Area> ValoresAreas { get; set; }
      public List<Calculo_Polimero> ValoresPolimeros { get; set; }

      public bool ContieneCriterio(short idCriterio)
      {
         // ValoresCalculo counts as present whenever a Calculo with a criteria list exists, even
         // if it is not listed.
         return (this.Calculo != null && this.Calculo.Criterios != null && (this.Calculo.Criterios.Any(c => c.IdCriterio == idCriterio) || idCriterio == (short)Criterios.ValoresCalculo));
      }

      public int? ObtenerEscaladoCoste(decimal costeMaterial)
      {
         if (this.Calculo != null && this.Calculo.EscaladosCoste != null)
         {
            // Bands run from ValorDesde inclusive to ValorHasta exclusive, with null meaning no
            // upper limit. With bands 0–10 and 10–open, a cost of 10 falls in the second.
            return this.Calculo.EscaladosCoste.Where(e => e.ValorDesde <= costeMaterial && (e.ValorHasta == null || e.ValorHasta.Value > costeMaterial)).Select(e => e.IdCalculo_EscaladoCoste).FirstOrDefault();
         }

         return null;
      }
   }
}
