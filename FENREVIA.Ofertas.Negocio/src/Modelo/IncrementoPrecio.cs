/*
 * Models a saved price increase as a header with two child collections, its articles and its
 * per-tier lines, each child holding the increase's id and a reference back to it.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Saved price increase of a customer's tariffs, with its articles and new prices.
    /// </summary>
    public class IncrementoPrecio
    {
        /// <summary>
        /// Creates both collections empty so children can be added to a new increase without a null
        /// check; the HashSets compare children by reference, as neither child class overrides
        /// Equals.
        /// </summary>
        public IncrementoPrecio()
        {
            this.Articulos = new HashSet<IncrementoPreciosArticulo>();
            this.Lineas = new HashSet<IncrementoPreciosLinea>();
        }
    
        public int IdIncrementoPrecios { get; set; }
        public string GrupoCliente { get; set; }
        public string GrupoClienteDescripcion { get; set; }
        public string Cliente { get; set; }
        public string ClienteDescripcion { get; set; }
        public string ClienteFinal { get; set; }
        public string ClientFinalDescripcion { get; set; }
        public string Moneda { get; set; }
        public DateTime NuevaFechaInicio { get; set; }
        public DateTime NuevaFechaFin { get; set; }
        public DateTime? FechaCreacion { get; set; }
        public string UsuarioCreacion { get; set; }
    
        public virtual ICollection<IncrementoPreciosArticulo> Articulos { get; set; }
        public virtual ICollection<IncrementoPreciosLinea> Lineas { get; set; }
    }
}
