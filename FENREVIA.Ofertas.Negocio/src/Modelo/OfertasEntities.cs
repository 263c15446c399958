/*
 * An Entity Framework 6 context for the offer database. It exposes one DbSet per mapped entity and
 * typed wrappers that call stored procedures through the underlying ObjectContext. Proxy creation
 * and lazy loading are turned off, so navigation collections such as Oferta.OfertaLineas are
 * filled only when a query includes them or they are loaded explicitly. Otherwise they stay as the
 * empty sets the entity constructors create. In that case Oferta.ObtenerListaEscaladosKg returns
 * an empty list even for an offer that has lines in the database. Each procedure wrapper turns its
 * optional arguments into ObjectParameters before executing the function import.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    
    public class OfertasEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes EF look up the connection string with this exact name in
        /// configuration, and it throws if no such entry exists.
        /// </summary>
        public OfertasEntities()
            : base("name=OfertasEntities")
        {
            // Without proxies, loaded entities are plain instances of these classes and change
            // tracking relies on snapshot comparison when saving.
            this.Configuration.ProxyCreationEnabled = false;
            // Related data is never fetched on access, so code that reads navigation properties
            // must load them up front.
            this.Configuration.LazyLoadingEnabled = false;
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The model must come from the mapping metadata named in the connection string. If EF
            // tries to build a Code First model, this exception stops it.
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<Aplicacion> Aplicacions { get; set; }
        public virtual DbSet<Aplicacion_AplicacionCompatible> Aplicacion_AplicacionCompatible { get; set; }
        public virtual DbSet<Aplicacion_Proceso> Aplicacion_Proceso { get; set; }
        public virtual DbSet<Calculo> Calculos { get; set; }
        public virtual DbSet<Calculo_Area> Calculo_Area { get; set; }
        public virtual DbSet<Calculo_Criterio> Calculo_Criterio { get; set; }
        public virtual DbSet<Calculo_EscaladoCoste> Calculo_EscaladoCoste { get; set; }
        public virtual DbSet<Calculo_EscaladoKg> Calculo_EscaladoKg { get; set; }
        public virtual DbSet<Calculo_Valores> Calculo_Valores { get; set; }
        public virtual DbSet<Criterio> Criterios { get; set; }
        public virtual DbSet<EscaladoKg> EscaladoKgs { get; set; }
        public virtual DbSet<Negocio> Negocios { get; set; }
        public virtual DbSet<Negocio_Sector_Proceso> Negocio_Sector_Proceso { get; set; }
        public virtual DbSet<Oferta> Ofertas { get; set; }
        public virtual DbSet<OfertaLinea> OfertaLineas { get; set; }
        public virtual DbSet<OfertaLineaPrecio> OfertaLineaPrecios { get; set; }
        public virtual DbSet<OfertaLineaPrecioCalculado> OfertaLineaPrecioCalculadoes { get; set; }
        public virtual DbSet<PrecioCalculado> PreciosCalculados { get; set; }
        public virtual DbSet<TipoPrecio> TipoPrecios { get; set; }
        public virtual DbSet<TipoValor> TipoValors { get; set; }
        public virtual DbSet<Area> Areas { get; set; }
        public virtual DbSet<Proceso> Procesoes { get; set; }
        public virtual DbSet<Sector> Sectores { get; set; }
        public virtual DbSet<Asistentes> Asistentes1 { get; set; }
        public virtual DbSet<CondicionEntrega> CondicionesEntrega { get; set; }
        public virtual DbSet<FormaPago> FormasPago { get; set; }
        public virtual DbSet<ClienteFinalTarifa> ClientesFinalTarifa { get; set; }
        public virtual DbSet<Calculo_Polimero> Calculo_Polimero { get; set; }
        public virtual DbSet<Polimero> Polimeros { get; set; }
        public virtual DbSet<Representante> Representantes { get; set; }
        public virtual DbSet<IncrementoPrecio> IncrementosPrecios { get; set; }
        public virtual DbSet<IncrementoPreciosArticulo> IncrementoPreciosArticulos { get; set; }
        public virtual DbSet<IncrementoPreciosLinea> IncrementoPreciosLineas { get; set; }
        public virtual DbSet<OfertaClienteExcluido> OfertaClienteExcluidoes { get; set; }
    
        /// <summary>
        /// The non-generic ExecuteFunction returns the number of rows affected, not the rows the
        /// procedure selects, so callers receive only that count.
        /// </summary>
        public virtual int SP_ConsultaOfertas(Nullable<int> negocio, Nullable<System.DateTime> fechaDesde, Nullable<System.DateTime> fechaHasta, string descripcion, string representante, string cliente, string asistente, string articulo, Nullable<bool> impresa, Nullable<bool> historicas)
        {
            // A null argument becomes a parameter that has only a type and no value, which sends a
            // database null while still telling the provider the parameter's type.
            var negocioParameter = negocio.HasValue ?
                new ObjectParameter("negocio", negocio) :
                new ObjectParameter("negocio", typeof(int));
    
            var fechaDesdeParameter = fechaDesde.HasValue ?
                new ObjectParameter("fechaDesde", fechaDesde) :
                new ObjectParameter("fechaDesde", typeof(System.DateTime));
    
            var fechaHastaParameter = fechaHasta.HasValue ?
                new ObjectParameter("fechaHasta", fechaHasta) :
                new ObjectParameter("fechaHasta", typeof(System.DateTime));
    
            var descripcionParameter = descripcion != null ?
                new ObjectParameter("descripcion", descripcion) :
                new ObjectParameter("descripcion", typeof(string));
    
            var representanteParameter = representante != null ?
                new ObjectParameter("representante", representante) :
                new ObjectParameter("representante", typeof(string));
    
            var clienteParameter = cliente != null ?
                new ObjectParameter("cliente", cliente) :
                new ObjectParameter("cliente", typeof(string));
    
            var asistenteParameter = asistente != null ?
                new ObjectParameter("asistente", asistente) :
                new ObjectParameter("asistente", typeof(string));
    
            var articuloParameter = articulo != null ?
                new ObjectParameter("articulo", articulo) :
                new ObjectParameter("articulo", typeof(string));
    
            var impresaParameter = impresa.HasValue ?
                new ObjectParameter("impresa", impresa) :
                new ObjectParameter("impresa", typeof(bool));
    
            var historicasParameter = historicas.HasValue ?
                new ObjectParameter("historicas", historicas) :
                new ObjectParameter("historicas", typeof(bool));
    
            // The parameter names must match the function import's parameter names in the model
            // metadata.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_ConsultaOfertas", negocioParameter, fechaDesdeParameter, fechaHastaParameter, descripcionParameter, representanteParameter, clienteParameter, asistenteParameter, articuloParameter, impresaParameter, historicasParameter);
        }
    
        /// <summary>
        /// Returns rows materialized as SP_Calcular_Coste_Result. The ObjectResult can be
        /// enumerated only once, so callers that need the rows twice must copy them, for example
        /// with ToList.
        /// </summary>
        public virtual ObjectResult<SP_Calcular_Coste_Result> SP_Calcular_Coste(string idPlanta, string idArticulo, string grupoTecnologico, Nullable<decimal> costeMaterial)
        {
            var idPlantaParameter = idPlanta != null ?
                new ObjectParameter("idPlanta", idPlanta) :
                new ObjectParameter("idPlanta", typeof(string));
    
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));
    
            var grupoTecnologicoParameter = grupoTecnologico != null ?
                new ObjectParameter("grupoTecnologico", grupoTecnologico) :
                new ObjectParameter("grupoTecnologico", typeof(string));
    
            // A null cost reaches the procedure as a decimal-typed database null.
            var costeMaterialParameter = costeMaterial.HasValue ?
                new ObjectParameter("costeMaterial", costeMaterial) :
                new ObjectParameter("costeMaterial", typeof(decimal));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_Calcular_Coste_Result>("SP_Calcular_Coste", idPlantaParameter, idArticuloParameter, grupoTecnologicoParameter, costeMaterialParameter);
        }
    
        /// <summary>
        /// A null id is passed as an int-typed database null. The returned int is the affected-row
        /// count that ExecuteFunction reports.
        /// </summary>
        public virtual int SP_InterfaseM3_GuardarOferta(Nullable<int> idOferta)
        {
            var idOfertaParameter = idOferta.HasValue ?
                new ObjectParameter("idOferta", idOferta) :
                new ObjectParameter("idOferta", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_InterfaseM3_GuardarOferta", idOfertaParameter);
        }
    
        /// <summary>
        /// Takes a date range, a client id, a currency and a SPOT flag, and returns the
        /// affected-row count rather than any value the procedure selects.
        /// </summary>
        public virtual int SP_InterfaseM3_ValidarFechasVigencia(Nullable<System.DateTime> fechaInicio, Nullable<System.DateTime> fechaFin, string idCliente, string moneda, Nullable<bool> esSPOT)
        {
            var fechaInicioParameter = fechaInicio.HasValue ?
                new ObjectParameter("fechaInicio", fechaInicio) :
                new ObjectParameter("fechaInicio", typeof(System.DateTime));
    
            var fechaFinParameter = fechaFin.HasValue ?
                new ObjectParameter("fechaFin", fechaFin) :
                new ObjectParameter("fechaFin", typeof(System.DateTime));
    
            var idClienteParameter = idCliente != null ?
                new ObjectParameter("idCliente", idCliente) :
                new ObjectParameter("idCliente", typeof(string));
    
            var monedaParameter = moneda != null ?
                new ObjectParameter("moneda", moneda) :
                new ObjectParameter("moneda", typeof(string));
    
            var esSPOTParameter = esSPOT.HasValue ?
                new ObjectParameter("esSPOT", esSPOT) :
                new ObjectParameter("esSPOT", typeof(bool));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_InterfaseM3_ValidarFechasVigencia", fechaInicioParameter, fechaFinParameter, idClienteParameter, monedaParameter, esSPOTParameter);
        }
    }
}
