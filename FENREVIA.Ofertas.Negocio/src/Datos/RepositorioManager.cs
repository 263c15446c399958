/*
 * Groups many repositories over a single OfertasEntities context, so changes made through any of
 * them are tracked by that one context. One SaveChanges call on the manager then writes all
 * pending work together, and Dispose releases the shared context. The caller must provide the
 * context, and repositories should only be used before the manager is disposed.
 */
using FENREVIA.Ofertas.Negocio.Modelo;
using FENREVIA.Shared.Common.Data;
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.SqlServer;
using System.Data.SqlClient;
using System.Runtime.Remoting;

namespace FENREVIA.Ofertas.Negocio.Datos
{
    public class RepositorioManager : IRepositorioManager, IDisposable
    {
        /// <summary>
        /// This is the single context handed to every repository in the constructor, and this class
        /// owns it: Dispose disposes it, so no repository can outlive the manager.
        /// </summary>
        private readonly OfertasEntities Contexto;


        #region IRepositorioManager Miembros
        // TODOS LOS REPOSITORIOS

        public OfertaRepositorio Ofertas { get; private set; }
        public IRepositorio<OfertaClienteExcluido> OfertaClienteExcluidos { get; private set; }
        public IRepositorio<Negocio.Modelo.Negocio> Negocios { get; private set; }
        public IRepositorio<Representante> Representantes { get; private set; }
        public IRepositorio<ClienteFinalTarifa> ClientesFinales { get; private set; }



        /// <summary>
        /// Calculos and Aplicaciones, like Ofertas, get their own repository types and are exposed
        /// as those types; every other property is a generic Repositorio&lt;T&gt; exposed only
        /// through IRepositorio&lt;T&gt;.
        /// </summary>
        public CalculoRepositorio Calculos { get; private set; }
        public IRepositorio<EscaladoKg> EscaladosKg { get; private set; }
        public AplicacionRepositorio Aplicaciones { get; private set; }
        public IRepositorio<Polimero> Polimeros { get; private set; }
        public IRepositorio<Proceso> Procesos { get; private set; }
        public IRepositorio<Area> Areas { get; private set; }
        public IRepositorio<FormaPago> FormasPago { get; private set; }
        public IRepositorio<CondicionEntrega> CondicionesEntrega { get; private set; }
        public IRepositorio<Calculo_Valores> CalculoValores { get; private set; }
        public IRepositorio<Calculo_EscaladoCoste> Calculo_EscaladoCostes { get; private set; }
        public IRepositorio<Calculo_EscaladoKg> CalculoEscaladoKg { get; private set; }
        public IRepositorio<Calculo_Area> CalculoArea { get; private set; }
        public IRepositorio<Calculo_Polimero> CalculoPolimero { get; private set; }

        #endregion

        #region Constructor y destructor
        /// <summary>
        /// Each repository is built on the same context instance, so an entity loaded through one
        /// repository and edited through another is still one tracked object.
        /// </summary>
        public RepositorioManager(OfertasEntities context)
        {
            this.Contexto = context;

            this.Ofertas = new OfertaRepositorio(context);
            this.OfertaClienteExcluidos = new Repositorio<OfertaClienteExcluido>(context);
            this.Negocios = new Repositorio<Negocio.Modelo.Negocio>(context);
            this.Representantes = new Repositorio<Representante>(context);
            this.ClientesFinales = new Repositorio<ClienteFinalTarifa>(context);
            this.Areas = new Repositorio<Area>(context);


            this.Calculos = new CalculoRepositorio(context);
            this.EscaladosKg = new Repositorio<EscaladoKg>(context);
            this.Aplicaciones = new AplicacionRepositorio(context);
            this.Polimeros = new Repositorio<Polimero>(context);
            this.Procesos = new Repositorio<Proceso> (context);
            this.Calculo_EscaladoCostes = new Repositorio<Calculo_EscaladoCoste>(context);
            this.CalculoValores = new Repositorio<Calculo_Valores>(context);
            this.CalculoEscaladoKg = new Repositorio<Calculo_EscaladoKg>(context);
            this.CalculoArea = new Repositorio<Calculo_Area>(context);
            this.CalculoPolimero = new Repositorio<Calculo_Polimero>(context);

            this.FormasPago = new Repositorio<FormaPago>(context);
            this.CondicionesEntrega = new Repositorio<CondicionEntrega>(context);


        }

        /// <summary>
        /// Once the shared context is disposed, any repository call that reaches it fails, because
        /// Entity Framework does not allow a disposed DbContext to be used.
        /// </summary>
        public void Dispose()
        {
            this.Contexto.Dispose();
        }

        #endregion

        #region Transactional
        /// <summary>
        /// Commits pending inserts, updates and deletes from all repositories at once. It returns
        /// Entity Framework's count of state entries written, so for example one added Oferta plus
        /// two edited Area rows typically gives 3.
        /// </summary>
        public int SaveChanges()
        {
            return this.Contexto.SaveChanges();
        }
        #endregion
    }

    public class SqlServiceProviderRevolver
    {
        public SqlServiceProviderRevolver()
        {
            var provider = typeof(SqlProviderServices);
        }
    }
}
