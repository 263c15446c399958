/*
 * Result row for one substance: CAS and EC numbers, classification type and norm as text, a
 * Registro, a nullable content range from ContenidoInferior to ContenidoSuperior, and an int
 * Componente.
 */
using System;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class SP_HojaSeguridadReport_Peligrosos_Result
    {
        public string NumeroCAS { get; set; }
        public string Descripcion { get; set; }
        public string NumeroEC { get; set; }
        public string TipoClasificacion { get; set; }
        public string Norma { get; set; }
        public string DescripcionNorma { get; set; }
        public string Registro { get; set; }
        public Nullable<decimal> ContenidoInferior { get; set; }
        public Nullable<decimal> ContenidoSuperior { get; set; }
        public int Componente { get; set; }
    }
}
