/*
 * Entity Framework database-first context for the technical documentation data. The constructor
 * resolves a named connection string. One DbSet per entity type exposes the mapped classes, and a
 * group of wrappers runs stored procedures through the underlying ObjectContext. Each wrapper
 * turns a null argument into a typed parameter with no value, so the procedure still receives a
 * correctly typed NULL. Wrappers returning ObjectResult yield rows mapped to a result type or to
 * strings. The int-returning ones run the procedure as a command and return the count that
 * ExecuteFunction reports.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;

namespace FENREVIA.DT.Negocio.Modelo
{
    using System;

    /// <summary>
    /// DbContext is IDisposable: whoever creates an instance owns its connection and change tracker
    /// and should dispose it, typically with a using block.
    /// </summary>
    public class DocumentacionTecnicaEntities : DbContext
    {
        /// <summary>
        /// The name= form requires an entry called DocumentacionTecnicaEntities among the
        /// application's connection strings; without it, using the context fails instead of falling
        /// back to a database chosen by convention.
        /// </summary>
        public DocumentacionTecnicaEntities()
            : base("name=DocumentacionTecnicaEntities")
        {
        }

        /// <summary>
        /// OnModelCreating runs only when EF tries to build the model from these classes by
        /// convention. Throwing here means the context works only with a connection string that
        /// carries the mapping metadata, and a plain SQL connection string fails at once instead of
        /// producing a different, convention-built mapping.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        /// <summary>
        /// DbContext discovers these public DbSet properties and assigns them during construction,
        /// so they are not null on a new instance. Being virtual lets test doubles override them.
        /// </summary>
        public virtual DbSet<Aditivo> Aditivos { get; set; }

        public virtual DbSet<Aditivo_Idioma> Aditivo_Idioma { get; set; }

        public virtual DbSet<Almacen> Almacenes { get; set; }

        public virtual DbSet<Articulo_CAS> Articulo_CAS { get; set; }

        public virtual DbSet<Articulo_Polimero> Articulo_Polimero { get; set; }

        public virtual DbSet<CAS> CAS { get; set; }

        public virtual DbSet<Clasificacion> Clasificacion { get; set; }

        public virtual DbSet<FichaTecnica> FichaTecnicas { get; set; }

        public virtual DbSet<GrupoTecnologico_Idioma> GrupoTecnologico_Idioma { get; set; }

        public virtual DbSet<HojaSeguridad> HojasSeguridad { get; set; }

        public virtual DbSet<HojaSeguridad_CAS> HojaSeguridad_CAS { get; set; }

        public virtual DbSet<Idioma> Idiomas { get; set; }

        public virtual DbSet<Norma_Idioma> Norma_Idioma { get; set; }

        public virtual DbSet<Planta> Plantas { get; set; }

        public virtual DbSet<Polimero_Idioma> Polimero_Idioma { get; set; }

        public virtual DbSet<TipoClasificacion> TipoClasificacions { get; set; }

        public virtual DbSet<Articulo_SVHC> Articulo_SVHC { get; set; }

        public virtual DbSet<Escenario> Escenarios { get; set; }

        public virtual DbSet<Norma> Normas { get; set; }

        public virtual DbSet<SVHC> SVHCs { get; set; }

        public virtual DbSet<SVHC_Idioma> SVHC_Idioma { get; set; }

        public virtual DbSet<Articulo> Articulos { get; set; }

        public virtual DbSet<FibraDT> FibraDTs { get; set; }

        public virtual DbSet<PlasticoDT> PlasticoDTs { get; set; }

        public virtual DbSet<Polimero> Polimeros { get; set; }

        public virtual DbSet<ProductConditioning> ProductConditionings { get; set; }

        public virtual DbSet<PuntoFusion> PuntoFusions { get; set; }

        public virtual DbSet<TipoFibra> TipoFibras { get; set; }

        public virtual DbSet<TituloFibra> TituloFibras { get; set; }

        public virtual DbSet<DT_Articulo_Cliente> DT_Articulo_Cliente { get; set; }

        public virtual DbSet<DT_Articulo_Cliente_Lote> DT_Articulo_Cliente_Lote { get; set; }

        public virtual DbSet<ControlCalidad> ControlesCalidad { get; set; }

        public virtual DbSet<Cliente> Clientes { get; set; }

        public virtual DbSet<Material> Materiales { get; set; }

        public virtual DbSet<TablaTexto> TablasTexto { get; set; }

        public virtual DbSet<Escenario_Idioma> Escenario_Idioma { get; set; }

        public virtual DbSet<Rol> Roles { get; set; }

        public virtual DbSet<Usuario> Usuarios { get; set; }

        public virtual DbSet<TipoPlasticoDT> TipoPlasticoDTs { get; set; }

        /// <summary>
        /// The function name string and every ObjectParameter name must match the function import
        /// and its parameters in the mapping, or the call fails at runtime rather than at compile
        /// time.
        /// </summary>
        public virtual ObjectResult<SP_FichaTecnicaPlasticoReport_Polimeros_Result> SP_FichaTecnicaPlasticoReport_Polimeros(string idArticulo, string idioma)
        {
            // A null argument still produces a parameter, built from the CLR type with no value,
            // so the procedure receives a string-typed NULL instead of a missing argument. For
            // example, (null, "ES") sends NULL and 'ES'.
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var idiomaParameter = idioma != null ?
                new ObjectParameter("idioma", idioma) :
                new ObjectParameter("idioma", typeof(string));

            // The returned ObjectResult is backed by an open data reader and can be enumerated
            // only once. Call ToList before iterating twice or before the context is disposed.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_FichaTecnicaPlasticoReport_Polimeros_Result>("SP_FichaTecnicaPlasticoReport_Polimeros", idArticuloParameter, idiomaParameter);
        }

        /// <summary>
        /// Any of idArticulo, lote or cliente may be null and is sent as a typed NULL, so how a
        /// missing filter narrows the rows is decided inside the procedure, not here.
        /// </summary>
        public virtual ObjectResult<SP_ControlCalidadSeleccion_Result> SP_ControlCalidadSeleccion(string idArticulo, string lote, string cliente)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var loteParameter = lote != null ?
                new ObjectParameter("lote", lote) :
                new ObjectParameter("lote", typeof(string));

            var clienteParameter = cliente != null ?
                new ObjectParameter("cliente", cliente) :
                new ObjectParameter("cliente", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_ControlCalidadSeleccion_Result>("SP_ControlCalidadSeleccion", idArticuloParameter, loteParameter, clienteParameter);
        }

        /// <summary>
        /// Here planta is a string, while the report wrappers that take idPlanta use a nullable
        /// short. Plant identifiers therefore reach the procedures in two forms.
        /// </summary>
        public virtual ObjectResult<SP_HojaSeguridadReport_Normas_Result> SP_HojaSeguridadReport_Normas(string idArticulo, string planta, string idioma)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var plantaParameter = planta != null ?
                new ObjectParameter("planta", planta) :
                new ObjectParameter("planta", typeof(string));

            var idiomaParameter = idioma != null ?
                new ObjectParameter("idioma", idioma) :
                new ObjectParameter("idioma", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_HojaSeguridadReport_Normas_Result>("SP_HojaSeguridadReport_Normas", idArticuloParameter, plantaParameter, idiomaParameter);
        }

        /// <summary>
        /// Two-argument selection call. A null cliente is passed as a string-typed NULL, just as
        /// idArticulo is.
        /// </summary>
        public virtual ObjectResult<SP_FichaTecnicaSeleccion_Result> SP_FichaTecnicaSeleccion(string idArticulo, string cliente)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var clienteParameter = cliente != null ?
                new ObjectParameter("cliente", cliente) :
                new ObjectParameter("cliente", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_FichaTecnicaSeleccion_Result>("SP_FichaTecnicaSeleccion", idArticuloParameter, clienteParameter);
        }

        /// <summary>
        /// ExecuteFunction&lt;string&gt; maps each returned row's single value to a string instead
        /// of a complex result type. Like SP_HojaSeguridadReport_Peligrosos, this call takes no
        /// idioma argument.
        /// </summary>
        public virtual ObjectResult<string> SP_HojaSeguridadReport_Anexos(string idArticulo, string planta, Nullable<short> anexo)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var plantaParameter = planta != null ?
                new ObjectParameter("planta", planta) :
                new ObjectParameter("planta", typeof(string));

            // For a nullable short, HasValue decides the branch. anexo = 3 sends the boxed value
            // 3, while anexo = null falls to the typeof(short) branch and sends a short-typed
            // NULL.
            var anexoParameter = anexo.HasValue ?
                new ObjectParameter("anexo", anexo) :
                new ObjectParameter("anexo", typeof(short));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("SP_HojaSeguridadReport_Anexos", idArticuloParameter, plantaParameter, anexoParameter);
        }

        /// <summary>
        /// Yields the procedure's rows as strings. Nothing here limits how many come back, so
        /// callers must handle zero, one or several values.
        /// </summary>
        public virtual ObjectResult<string> SP_ObtenerPlantaArticulo(string idArticulo)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("SP_ObtenerPlantaArticulo", idArticuloParameter);
        }

        /// <summary>
        /// The non-generic ExecuteFunction runs the procedure as a command and returns the
        /// rows-affected count the provider reports. Any rows the procedure selects are not read.
        /// </summary>
        public virtual int SP_CargarDatosSeleccionDocumento(string cliente, string codigoArticulo, string lote, Nullable<short> idDocumento)
        {
            var clienteParameter = cliente != null ?
                new ObjectParameter("cliente", cliente) :
                new ObjectParameter("cliente", typeof(string));

            var codigoArticuloParameter = codigoArticulo != null ?
                new ObjectParameter("codigoArticulo", codigoArticulo) :
                new ObjectParameter("codigoArticulo", typeof(string));

            var loteParameter = lote != null ?
                new ObjectParameter("lote", lote) :
                new ObjectParameter("lote", typeof(string));

            // idDocumento follows the same nullable-short rule as anexo: a value is sent boxed,
            // and null becomes a short-typed NULL.
            var idDocumentoParameter = idDocumento.HasValue ?
                new ObjectParameter("idDocumento", idDocumento) :
                new ObjectParameter("idDocumento", typeof(short));

            // The procedure runs as soon as this line executes; there is no deferred query as with
            // LINQ over the DbSets.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_CargarDatosSeleccionDocumento", clienteParameter, codigoArticuloParameter, loteParameter, idDocumentoParameter);
        }

        /// <summary>
        /// This wrapper names its parameter codigoArticulo, not idArticulo. The string must match
        /// the procedure's parameter even though most other wrappers pass the article under
        /// idArticulo.
        /// </summary>
        public virtual int SP_Calculo_Ficha_Tecnica_Articulo(string codigoArticulo)
        {
            var codigoArticuloParameter = codigoArticulo != null ?
                new ObjectParameter("codigoArticulo", codigoArticulo) :
                new ObjectParameter("codigoArticulo", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_Calculo_Ficha_Tecnica_Articulo", codigoArticuloParameter);
        }

        /// <summary>
        /// Same single-argument, non-query shape as SP_Calculo_Ficha_Tecnica_Articulo. A null code
        /// still reaches the procedure as a string-typed NULL.
        /// </summary>
        public virtual int SP_Calculo_Hoja_Seguridad_Articulo(string codigoArticulo)
        {
            var codigoArticuloParameter = codigoArticulo != null ?
                new ObjectParameter("codigoArticulo", codigoArticulo) :
                new ObjectParameter("codigoArticulo", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_Calculo_Hoja_Seguridad_Articulo", codigoArticuloParameter);
        }

        /// <summary>
        /// Takes the same three string arguments, in the same order, as
        /// SP_HojaSeguridadReport_Normas, but maps the rows to its own result type.
        /// </summary>
        public virtual ObjectResult<SP_HojaSeguridadReport_Escenarios_Result> SP_HojaSeguridadReport_Escenarios(string idArticulo, string planta, string idioma)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var plantaParameter = planta != null ?
                new ObjectParameter("planta", planta) :
                new ObjectParameter("planta", typeof(string));

            var idiomaParameter = idioma != null ?
                new ObjectParameter("idioma", idioma) :
                new ObjectParameter("idioma", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_HojaSeguridadReport_Escenarios_Result>("SP_HojaSeguridadReport_Escenarios", idArticuloParameter, plantaParameter, idiomaParameter);
        }

        /// <summary>
        /// Non-query call: the int returned is the rows-affected figure from ExecuteFunction, not
        /// data computed by the procedure.
        /// </summary>
        public virtual int SP_ActualizarCalculoPlastico(string codigoArticulo)
        {
            var codigoArticuloParameter = codigoArticulo != null ?
                new ObjectParameter("codigoArticulo", codigoArticulo) :
                new ObjectParameter("codigoArticulo", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_ActualizarCalculoPlastico", codigoArticuloParameter);
        }

        /// <summary>
        /// Same arguments as SP_FichaTecnicaSeleccion, but the rows map to
        /// SP_HojaSeguridadSeleccion_Result.
        /// </summary>
        public virtual ObjectResult<SP_HojaSeguridadSeleccion_Result> SP_HojaSeguridadSeleccion(string idArticulo, string cliente)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var clienteParameter = cliente != null ?
                new ObjectParameter("cliente", cliente) :
                new ObjectParameter("cliente", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_HojaSeguridadSeleccion_Result>("SP_HojaSeguridadSeleccion", idArticuloParameter, clienteParameter);
        }

        /// <summary>
        /// Two string arguments only. Unlike the Normas and Escenarios report calls, no language is
        /// passed.
        /// </summary>
        public virtual ObjectResult<SP_HojaSeguridadReport_Peligrosos_Result> SP_HojaSeguridadReport_Peligrosos(string idArticulo, string planta)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var plantaParameter = planta != null ?
                new ObjectParameter("planta", planta) :
                new ObjectParameter("planta", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_HojaSeguridadReport_Peligrosos_Result>("SP_HojaSeguridadReport_Peligrosos", idArticuloParameter, plantaParameter);
        }

        /// <summary>
        /// Same three nullable string filters as SP_ControlCalidadSeleccion, but the rows map to
        /// the report result type instead of the selection one.
        /// </summary>
        public virtual ObjectResult<SP_ControlCalidadReport_Result> SP_ControlCalidadReport(string idArticulo, string lote, string cliente)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var loteParameter = lote != null ?
                new ObjectParameter("lote", lote) :
                new ObjectParameter("lote", typeof(string));

            var clienteParameter = cliente != null ?
                new ObjectParameter("cliente", cliente) :
                new ObjectParameter("cliente", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_ControlCalidadReport_Result>("SP_ControlCalidadReport", idArticuloParameter, loteParameter, clienteParameter);
        }

        /// <summary>
        /// idPlanta is a nullable short here. For example, ("A1", null, "ES") sends 'A1', a
        /// short-typed NULL and 'ES'.
        /// </summary>
        public virtual ObjectResult<SP_FichaTecnicaFibraReport_Result> SP_FichaTecnicaFibraReport(string idArticulo, Nullable<short> idPlanta, string idioma)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var idPlantaParameter = idPlanta.HasValue ?
                new ObjectParameter("idPlanta", idPlanta) :
                new ObjectParameter("idPlanta", typeof(short));

            var idiomaParameter = idioma != null ?
                new ObjectParameter("idioma", idioma) :
                new ObjectParameter("idioma", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_FichaTecnicaFibraReport_Result>("SP_FichaTecnicaFibraReport", idArticuloParameter, idPlantaParameter, idiomaParameter);
        }

        /// <summary>
        /// Same argument handling as SP_FichaTecnicaFibraReport.
        /// SP_FichaTecnicaPlasticoReport_Polimeros is a separate call that takes only idArticulo
        /// and idioma, with no plant.
        /// </summary>
        public virtual ObjectResult<SP_FichaTecnicaPlasticoReport_Result> SP_FichaTecnicaPlasticoReport(string idArticulo, Nullable<short> idPlanta, string idioma)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var idPlantaParameter = idPlanta.HasValue ?
                new ObjectParameter("idPlanta", idPlanta) :
                new ObjectParameter("idPlanta", typeof(short));

            var idiomaParameter = idioma != null ?
                new ObjectParameter("idioma", idioma) :
                new ObjectParameter("idioma", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_FichaTecnicaPlasticoReport_Result>("SP_FichaTecnicaPlasticoReport", idArticuloParameter, idPlantaParameter, idiomaParameter);
        }

        /// <summary>
        /// Takes idPlanta as a short, while the other SP_HojaSeguridadReport_ wrappers take planta
        /// as a string. A caller holding one form must convert it before calling the others.
        /// </summary>
        public virtual ObjectResult<SP_HojaSeguridadReport_Result> SP_HojaSeguridadReport(string idArticulo, Nullable<short> idPlanta, string idioma)
        {
            var idArticuloParameter = idArticulo != null ?
                new ObjectParameter("idArticulo", idArticulo) :
                new ObjectParameter("idArticulo", typeof(string));

            var idPlantaParameter = idPlanta.HasValue ?
                new ObjectParameter("idPlanta", idPlanta) :
                new ObjectParameter("idPlanta", typeof(short));

            var idiomaParameter = idioma != null ?
                new ObjectParameter("idioma", idioma) :
                new ObjectParameter("idioma", typeof(string));

            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_HojaSeguridadReport_Result>("SP_HojaSeguridadReport", idArticuloParameter, idPlantaParameter, idiomaParameter);
        }
    }
}
