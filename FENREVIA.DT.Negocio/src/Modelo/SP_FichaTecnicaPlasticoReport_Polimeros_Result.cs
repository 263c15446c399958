/*
 * Result row with a polymer Descripcion and nullable minimum and maximum SolidezIntemperie values.
 */
using System;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class SP_FichaTecnicaPlasticoReport_Polimeros_Result
    {
        public string Descripcion { get; set; }
        public Nullable<int> SolidezIntemperieMin { get; set; }
        public Nullable<int> SolidezIntemperieMax { get; set; }
    }
}
