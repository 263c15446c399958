/*
 * Holds one calculated price row: Valor for an IdEscaladoKg and IdTipoPrecio, keyed by
 * calculation, business, article, client, application, area and IdPolimero, with the
 * EsDistribuidor and TieneComisionista flags, plus Usuario and an optional Fecha.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    
    public class PrecioCalculado
    {
        public int IdPrecioCalculado { get; set; }
        public short IdCalculo { get; set; }
        public short IdNegocio { get; set; }
        public string IdArticulo { get; set; }
        public string IdCliente { get; set; }
        public short IdAplicacion { get; set; }
        public string IdArea { get; set; }
        public bool EsDistribuidor { get; set; }
        public bool TieneComisionista { get; set; }
        public short IdEscaladoKg { get; set; }
        public short IdTipoPrecio { get; set; }
        public decimal Valor { get; set; }
        public string Usuario { get; set; }
        public Nullable<System.DateTime> Fecha { get; set; }
        
        public short IdPolimero { get; set; }
    }    
}
