namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    
    /// <summary>
    /// Base value of a calculation per cost band, application, kg tier and price type.
    /// </summary>
    public class Calculo_Valores
    {
        public short IdCalculo { get; set; }
        public int IdCalculo_EscaladoCoste { get; set; }
        public short IdAplicacion { get; set; }
        public short IdEscaladoKg { get; set; }
        public short IdTipoPrecio { get; set; }
        public short IdTipoValor { get; set; }
        public decimal Valor { get; set; }
        public DateTime? FechaCreacion { get; set; }
        public string UsuarioCreacion { get; set; }
    }
}
