namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    
    /// <summary>
    /// Cost band of a calculation, from ValorDesde up to ValorHasta (open when null).
    /// </summary>
    public class Calculo_EscaladoCoste
    {
        public int IdCalculo_EscaladoCoste { get; set; }
        public short IdCalculo { get; set; }
        public decimal ValorDesde { get; set; }
        public decimal? ValorHasta { get; set; }
        public DateTime? FechaCreacion { get; set; }
        public string UsuarioCreacion { get; set; }
        public DateTime? FechaModificacion { get; set; }
        public string UsuarioModificacion { get; set; }
    
        public virtual Calculo Calculo { get; set; }
    }
}
