/*
 * Holds one row of cost values, with one nullable decimal for each of ten kilogram scales from
 * C25Kg up to C20000kg, so any single scale can be left without a value.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    
    public class SP_Calcular_Coste_Result
    {
        public Nullable<decimal> C25Kg { get; set; }
        public Nullable<decimal> C50kg { get; set; }
        public Nullable<decimal> C100kg { get; set; }
        public Nullable<decimal> C200kg { get; set; }
        public Nullable<decimal> C500kg { get; set; }
        public Nullable<decimal> C1000kg { get; set; }
        public Nullable<decimal> C2000kg { get; set; }
        public Nullable<decimal> C5000kg { get; set; }
        public Nullable<decimal> C10000kg { get; set; }
        public Nullable<decimal> C20000kg { get; set; }
    }
}
