/*
 * Keeps, for one article, three price maps keyed by scale id: recommended, minimum and cost. The
 * constructor gives every scale listed in ListaEscaladosKg.EscaladosKg the same material cost and
 * leaves the other two maps empty. Every write goes through the private AsignarPrecio, so a
 * missing key always means that scale has no price. Reads and writes by price type id reach only
 * Minimo and Recomendado. AplicarIncrementoPorcentaje reads, raises and writes back each listed
 * scale through those same calls.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    using System.Collections.Generic;
    using Datos;

    /// <summary>
    /// Valores de precio para un articulo y para cada escalado de unos calculos
    /// </summary>
    public class DatosPrecioCalculado
    {
        public Dictionary<Int16, Decimal> Recomendado { get; set; }

        public Dictionary<Int16, Decimal> Minimo { get; set; }

        public Dictionary<Int16, Decimal> Coste { get; set; }

        public Boolean EsPrecioCatalogo { get; set; }

        public Decimal? CosteMaterial { get; set; }

        public String WarningsCosteMaterial { get; set; }

        public DateTime? FechaCalculo { get; set; }

        public DatosPrecioCalculado(Decimal costeMateriales)
        {
            CosteMaterial = costeMateriales;
            // Coste must be created before AsignarCostes runs, because AsignarCoste writes into it
            // and would fail on a null dictionary.
            Coste = new Dictionary<Int16, Decimal>();
            AsignarCostes(costeMateriales);
            Recomendado = new Dictionary<Int16, Decimal>();
            Minimo = new Dictionary<Int16, Decimal>();
        }

        /// <summary>
        /// Asigna el mismo coste del artículo a todos los escalados
        /// </summary>
        /// <param name="costeMateriales"></param>
        private void AsignarCostes(Decimal costeMateriales)
        {
            ListaEscaladosKg.EscaladosKg.ForEach(e => AsignarCoste(e, costeMateriales));
        }

        public void AsignarPrecioMinimo(Int16 idEscaladoKg, Decimal? valor)
        {
            AsignarPrecio(Minimo, idEscaladoKg, valor);
        }

        public void AsignarPrecioRecomendado(Int16 idEscaladoKg, Decimal? valor)
        {
            AsignarPrecio(Recomendado, idEscaladoKg, valor);
        }

        public void AsignarCoste(Int16 idEscaladoKg, Decimal? valor)
        {
            AsignarPrecio(Coste, idEscaladoKg, valor);
        }

        /// <summary>
        /// A null value removes the scale and a non-null value adds or overwrites it, so no key
        /// ever holds a placeholder for "no price".
        /// </summary>
        private void AsignarPrecio(Dictionary<Int16, Decimal> precios, Int16 idEscaladoKg, Decimal? valor)
        {
            if (precios.ContainsKey(idEscaladoKg))
            {
                if (valor.HasValue)
                {
                    precios[idEscaladoKg] = valor.Value;
                }
                else
                {
                    precios.Remove(idEscaladoKg);
                }
            }
            else
            {
                if (valor.HasValue) precios.Add(idEscaladoKg, valor.Value);
            }
        }

        /// <summary>
        /// Only Minimo and Recomendado are reachable by type id; Coste and any other id give null.
        /// </summary>
        public Decimal? ObtenerPrecio(Int16 idEscaladoKg, Int16 idTipoPrecio)
        {
            switch (idTipoPrecio)
            {
                case (short)Precios.Minimo:
                    return ObtenerPrecio(Minimo, idEscaladoKg);
                case (short)Precios.Recomendado:
                    return ObtenerPrecio(Recomendado, idEscaladoKg);
                default:
                    return null;
            }
        }

        public Decimal? ObtenerPrecio(Dictionary<Int16, Decimal> precios, Int16 idEscaladoKg)
        {
            // A null dictionary or an absent scale both give null instead of throwing.
            return (precios != null && precios.ContainsKey(idEscaladoKg)) ? new Nullable<Decimal>(precios[idEscaladoKg]) : null;
        }

        public String ObtenerPrecioString(Int16 idEscaladoKg, Int16 idTipoPrecio, String formato)
        {
            var precioEscalado = ObtenerPrecio(idEscaladoKg, idTipoPrecio);
            // A missing price becomes an empty string, not a formatted zero.
            return precioEscalado.HasValue ? precioEscalado.Value.ToString(formato) : String.Empty;
        }        

        /// <summary>
        /// Unlike ObtenerPrecio, a type id that matches neither constant leaves every map
        /// unchanged.
        /// </summary>
        public void AsignarPrecio(Int16 escaladoKg, Decimal? valor, Int16 idTipoPrecio)
        {
            if (idTipoPrecio == (short)Precios.Recomendado)
            {
                AsignarPrecioRecomendado(escaladoKg, valor);
            }

            if (idTipoPrecio == (short)Precios.Minimo)
            {
                AsignarPrecioMinimo(escaladoKg, valor);
            }
        }

        public void AplicarIncrementoPorcentaje(Decimal? porcentajeIncremento, Int16 idTipoPrecio)
        {
            Int32 cien = 100;
            // A null or zero percentage skips the loop, so nothing is rewritten.
            if (porcentajeIncremento != null && porcentajeIncremento!=0.0m)
            {
                foreach (var escalado in ListaEscaladosKg.EscaladosKg)
                {
                    Decimal? precio = ObtenerPrecio(escalado, idTipoPrecio);
                    // Scales without a price of this type stay absent, not set to zero.
                    if (precio != null)
                    {
                        // Example: a price of 200 with 5 gives an increment of 10 and a new price
                        // of 210; a value of -5 lowers it to 190.
                        var incremento = precio * porcentajeIncremento / cien;
                        precio = precio + incremento;

                        AsignarPrecio(escalado, precio, idTipoPrecio);
                    }                    
                }
            }
        }
    }
}
