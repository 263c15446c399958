/*
 * Entity Framework 6 context in database-first form. The parameterless constructor takes its
 * connection from configuration, and OnModelCreating refuses Code First model building. It exposes
 * a DbSet per entity and wraps three stored procedures through ObjectContext.ExecuteFunction. Each
 * wrapper sends a null argument as a typed parameter, so the procedure always receives every
 * parameter.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using FENREVIA.Shared.Negocio.Modelo;

namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class FENREVIASharedEntities : DbContext
    {
        /// <summary>
        /// Connection string comes from the application config entry named FENREVIASharedEntities.
        /// </summary>
        public FENREVIASharedEntities()
            : base("name=FENREVIASharedEntities")
        {
        }

        /// <summary>
        /// Entity Framework calls this only when building the model by Code First. Throwing
        /// UnintentionalCodeFirstException means the connection string must carry the mapping
        /// metadata, or any query fails.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        public virtual DbSet<Asistente> Asistentes { get; set; }
        public virtual DbSet<Rol> Rols { get; set; }
        public virtual DbSet<RolPermiso> RolPermisos { get; set; }
        public virtual DbSet<Almacen> Almacenes { get; set; }
        public virtual DbSet<Planta> Plantas { get; set; }
        public virtual DbSet<Usuario> Usuarios { get; set; }
        public virtual DbSet<UsuarioPermiso> UsuarioPermisos { get; set; }
        public virtual DbSet<PoliticaSeguridad> PoliticasSeguridad { get; set; }
        public virtual DbSet<Articulo> Articulos { get; set; }
        public virtual DbSet<Articulo_KIT> Articulos_KITs { get; set; }
        public virtual DbSet<Cliente> Clientes { get; set; }
        public virtual DbSet<UsuarioADExtension> UsuarioADExtensions { get; set; }
        public virtual DbSet<MensajeEMail> MensajeEMails { get; set; }
        public virtual DbSet<MensajeEmail_Adjunto> MensajeEmail_Adjunto { get; set; }
        public virtual DbSet<Maquina> Maquinas { get; set; }
        /// <summary>
        /// These three sets are named differently from their types: GrupoProducto, Proveedor and
        /// GruposTecnologicos.
        /// </summary>
        public virtual DbSet<vw_GrupoProducto> GrupoProducto { get; set; }
        public virtual DbSet<vw_Proveedor> Proveedor { get; set; }
        public virtual DbSet<vw_GrupoTecnologico> GruposTecnologicos { get; set; }
        
        public virtual DbSet<Moneda> Monedas { get; set; }

        /// <summary>
        /// ObjectParameter infers the type from a value. For null it is given typeof(string), so
        /// the procedure receives a database null of the right type. The ObjectResult can be
        /// enumerated only once.
        /// </summary>
        public virtual ObjectResult<string> SP_ObtenerPlantaArticulo(string idArticulo)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("SP_ObtenerPlantaArticulo", idArticuloParameter);
        }

        /// <summary>
        /// warnings is passed through unchanged, so the caller creates it with its name and type
        /// and reads any value the procedure writes into it. With ExecuteFunction such output
        /// values arrive only after the results have been read.
        /// </summary>
        public virtual ObjectResult<Nullable<decimal>> SP_Calcular_Coste_Articulo(string idArticulo, string idPlanta, ObjectParameter warnings)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var idPlantaParameter = idPlanta != null ?
                new ObjectParameter("idPlanta", idPlanta) :
                new ObjectParameter("idPlanta", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<decimal>>("SP_Calcular_Coste_Articulo", idArticuloParameter, idPlantaParameter, warnings);
        }

        public virtual ObjectResult<Nullable<decimal>> SP_Obtener_ProduccionKgh(string articulo, string grupoTecnologico, string maquina, string centroTrabajo, Nullable<bool> esLimpieza)
        {
            var articuloParameter = articulo != null ?
                new ObjectParameter("articulo", articulo) :
                new ObjectParameter("articulo", typeof(string));

            var grupoTecnologicoParameter = grupoTecnologico != null ?
                new ObjectParameter("grupoTecnologico", grupoTecnologico) :
                new ObjectParameter("grupoTecnologico", typeof(string));

            var maquinaParameter = maquina != null ?
                new ObjectParameter("maquina", maquina) :
                new ObjectParameter("maquina", typeof(string));

            var centroTrabajoParameter = centroTrabajo != null ?
                new ObjectParameter("centroTrabajo", centroTrabajo) :
                new ObjectParameter("centroTrabajo", typeof(string));

            // esLimpieza is a nullable bool, so HasValue replaces the null test. Example: null
            // sends a typed bool database null, while false sends false.
            var esLimpiezaParameter = esLimpieza.HasValue ?
                new ObjectParameter("esLimpieza", esLimpieza) :
                new ObjectParameter("esLimpieza", typeof(bool));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<decimal>>("SP_Obtener_ProduccionKgh", articuloParameter, grupoTecnologicoParameter, maquinaParameter, centroTrabajoParameter, esLimpiezaParameter);
        }
    }
}
