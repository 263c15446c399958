/*
 * Detail row reached from an Articulo through Articulo.PlasticoDT and keyed by IdArticulo.
 * ArticuloDTClasificador treats it as present only when it is non-null and its IdArticulo is
 * non-empty.
 */
using System;

namespace FENREVIA.DT.Negocio.Modelo
{
    public class PlasticoDT
    {
        public string IdArticulo { get; set; }
        /// <summary>
        /// IdAditivo is nullable, so a row may have no additive.
        /// </summary>
        public Nullable<short> IdAditivo { get; set; }
        public string Color { get; set; }
        public bool Dialirides { get; set; }
        public bool EN71 { get; set; }
        public string Metal { get; set; }
        public bool MetalPesado { get; set; }
        public string IdCAS { get; set; }
        public string Nombre { get; set; }
        public bool PMetal { get; set; }
        /// <summary>
        /// SolidezLuz is an int? here, while FichaTecnica stores it as a short?.
        /// </summary>
        public Nullable<int> SolidezLuz { get; set; }
        public Nullable<int> Temperatura { get; set; }
        public bool SolidezIntemperie { get; set; }
        public string Tipo { get; set; }
        public Nullable<int> Toxicidad { get; set; }
        public bool UsoAlimentario { get; set; }
        public bool CompraVenta { get; set; }
        public bool Armonizada { get; set; }
        public bool SVHC { get; set; }
        public string NumeroRegistro { get; set; }
        public string Observaciones { get; set; }
        public bool Bloqueado { get; set; }
        /// <summary>
        /// Audit columns record the creation and modification user and time, with nullable times.
        /// Bloqueado and Eliminado are status flags.
        /// </summary>
        public string UsuarioCreacion { get; set; }
        public Nullable<System.DateTime> FechaCreacion { get; set; }
        public string UsuarioModificacion { get; set; }
        public Nullable<System.DateTime> FechaModificacion { get; set; }
        public bool Eliminado { get; set; }
        public bool PCB { get; set; }
        public bool Ftalatos { get; set; }
        public bool Bisfenol { get; set; }
    
        public virtual Articulo Articulo { get; set; }
        public virtual Aditivo Aditivo { get; set; }
    }
}
