/*
 * Holds the fixed lists of kilo quantity scales and classifies a scale, given as a number or as
 * text, as standard, pulverizado or the single-price value 0. Each string overload uses
 * short.TryParse and returns false for text that is not a whole number in short range, then defers
 * to its numeric overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENREVIA.Ofertas.Negocio
{
    public class ListaEscaladosKg
    {
        public static List<short> EscaladosKg = new List<short>() { 25, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000 };

        public static bool EsEscaladoEstandar(string escaladoKg)
        {
            short e;
            if (short.TryParse(escaladoKg, out e))
            {
                return ListaEscaladosKg.EsEscaladoEstandar(e);
            }
            return false;
        }
        public static bool EsEscaladoEstandar(short escaladoKg)
        {
            return ListaEscaladosKg.EscaladosKg.Contains(escaladoKg);
        }

        public static List<short> EscaladosKgPulverizados = new List<short>() { 5, 10, 15, 25, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000 };

        public static bool EsEscaladoPulverizado(string escaladoKg)
        {
            short e;
            if (short.TryParse(escaladoKg, out e))
            {
                return ListaEscaladosKg.EsEscaladoPulverizado(e);
            }
            return false;
        }
        /// <summary>
        /// True only for scales in the pulverizado list that are not standard, which means 5, 10
        /// and 15. The value 25 is in both lists, so it returns false.
        /// </summary>
        public static bool EsEscaladoPulverizado(short escaladoKg)
        {
            return ListaEscaladosKg.EscaladosKgPulverizados.Contains(escaladoKg)
                && !ListaEscaladosKg.EscaladosKg.Contains(escaladoKg);
        }


        /// <summary>
        /// Scale value 0 is in neither list, so it counts as neither standard nor pulverizado.
        /// ObtenerTarifaCatalogo skips it when building its dictionary.
        /// </summary>
        public static short EscaladoPrecioUnico = 0;

        public static bool EsEscaladoPrecioUnico(string escaladoKg)
        {
            short e;
            if (short.TryParse(escaladoKg, out e))
            {
                return ListaEscaladosKg.EsEscaladoPrecioUnico(e);
            }
            return false;
        }
        public static bool EsEscaladoPrecioUnico(short escaladoKg)
        {
            return escaladoKg == ListaEscaladosKg.EscaladoPrecioUnico;
        }
    }
}
