/*
 * Value type with a short IdTipoValor and a Descripcion; the constructor sets Calculo_Polimero to
 * an empty HashSet so a new instance starts with a usable collection.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System.Collections.Generic;
    
    public class TipoValor
    {
        public TipoValor()
        {
            this.Calculo_Polimero = new HashSet<Calculo_Polimero>();
        }
    
        public short IdTipoValor { get; set; }
        public string Descripcion { get; set; }
    
        public virtual ICollection<Calculo_Polimero> Calculo_Polimero { get; set; }
    }
}
