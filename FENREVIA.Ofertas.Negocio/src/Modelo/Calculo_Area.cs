namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    
    /// <summary>
    /// Area adjustment of a calculation per kg tier and price type.
    /// </summary>
    public class Calculo_Area
    {
        public short IdCalculo { get; set; }
        public string IdArea { get; set; }
        public short IdEscaladoKg { get; set; }
        public short IdTipoPrecio { get; set; }
        public short IdTipoValor { get; set; }
        public decimal Valor { get; set; }
        public DateTime? FechaCreacion { get; set; }
        public string UsuarioCreacion { get; set; }
    }
}
