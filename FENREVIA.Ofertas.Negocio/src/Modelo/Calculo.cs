/*
 * Holds a business's calculation header, with audit dates and users, optional commission,
 * distributor discount and base kg tier, plus its linked criteria and cost bands.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Price calculation header of a business: kg base, commission, distributor discount.
    /// </summary>
    public class Calculo
    {
        /// <summary>
        /// Criteria and cost bands start as empty sets, so a new calculation can take children at
        /// once.
        /// </summary>
        public Calculo()
        {
            this.Criterios = new HashSet<Calculo_Criterio>();
            this.EscaladosCoste = new HashSet<Calculo_EscaladoCoste>();
        }
    
        public short IdCalculo { get; set; }
        public short IdNegocio { get; set; }
        public DateTime? FechaCreacion { get; set; }
        public string UsuarioCreacion { get; set; }
        public DateTime? FechaModificacion { get; set; }
        public string UsuarioModificacion { get; set; }
        public decimal? Comision { get; set; }
        public decimal? DescuentoDistribuidor { get; set; }
        /// <summary>
        /// Nullable, so a calculation may have no base kg tier.
        /// </summary>
        public short? IdEscaladoKgBase { get; set; }
    
        public virtual ICollection<Calculo_Criterio> Criterios { get; set; }
        public virtual ICollection<Calculo_EscaladoCoste> EscaladosCoste { get; set; }
    }
}
