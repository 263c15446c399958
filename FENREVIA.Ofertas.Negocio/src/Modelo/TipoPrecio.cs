/*
 * Price type with a short IdTipoPrecio and a Descripcion; the constructor sets Calculo_Polimero to
 * an empty HashSet so a new instance starts with a usable collection.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System.Collections.Generic;
    
    public class TipoPrecio
    {
        public TipoPrecio()
        {
            this.Calculo_Polimero = new HashSet<Calculo_Polimero>();
        }
    
        public short IdTipoPrecio { get; set; }
        public string Descripcion { get; set; }
    
        public virtual ICollection<Calculo_Polimero> Calculo_Polimero { get; set; }
    }
}
