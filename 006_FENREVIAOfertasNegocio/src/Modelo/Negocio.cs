namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System.Collections.Generic;
    
    /// <summary>
    /// Line of business; offers and calculations belong to one.
    /// </summary>
    public class Negocio
    {
        public Negocio()
        {
            this.Ofertas = new HashSet<Oferta>();
        }
    
        public short IdNegocio { get; set; }
        public string Descripcion { get; set; }
        public bool ProponerDatosOferta { get; set; }
    
        public virtual ICollection<Oferta> Ofertas { get; set; }
    }
}
