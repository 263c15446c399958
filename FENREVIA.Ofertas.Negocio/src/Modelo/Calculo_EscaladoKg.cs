namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    
    /// <summary>
    /// Kg adjustment of a calculation per kg tier, application and price type.
    /// </summary>
    public class Calculo_EscaladoKg
    {
        public short IdCalculo { get; set; }
        public short IdEscaladoKg { get; set; }
        public short IdAplicacion { get; set; }
        public short IdTipoPrecio { get; set; }
        public short IdTipoValor { get; set; }
        public decimal Valor { get; set; }
        public DateTime? FechaCreacion { get; set; }
        public string UsuarioCreacion { get; set; }
    }
}
