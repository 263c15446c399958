/*
 * Groups one generic repository per entity type over a single FENREVIASharedEntities context, so
 * changes made through any of them are committed together by one SaveChanges call. The manager
 * takes ownership of the context passed in: Dispose disposes that context, and the repositories,
 * which share it, depend on it staying alive. Callers such as ClienteSharedAPI wrap the manager in
 * a using block and create a fresh context for each operation.
 */
using System;
using System.Data.Entity;
using FENREVIA.Shared.Common.Data;
using FENREVIA.Shared.Negocio.Modelo;

namespace FENREVIA.Shared.Negocio.Datos
{
    public class RepositorioManager : IRepositorioManager, IDisposable
    {
        /// <summary>
        /// Kept only so SaveChanges and Dispose can reach the shared context.
        /// </summary>
        private readonly FENREVIASharedEntities Contexto;

        public IRepositorio<Planta> Plantas { get; private set; }

        public IRepositorio<Almacen> Almacenes { get; private set; }

        public IRepositorio<Articulo> Articulos { get; private set; }

        public IRepositorio<Articulo_KIT> Articulos_KITs { get; private set; }

        public IRepositorio<Cliente> Clientes { get; private set; }

        public IRepositorio<Asistente> Asistentes { get; private set; }

        public IRepositorio<Maquina> Maquinas { get; private set; }

        public IRepositorio<Usuario> Usuarios { get; private set; }

        public IRepositorio<MensajeEMail> MensajesEmail { get; private set; }

        public IRepositorio<vw_Proveedor> Proveedores { get; private set; }

        public IRepositorio<vw_GrupoProducto> GruposProducto { get; private set; }

        public IRepositorio<vw_GrupoTecnologico> GruposTecnologicos { get; private set; }

        public IRepositorio<Moneda> Monedas { get; private set; }

        /// <summary>
        /// All thirteen repositories receive this same context instance, so entities tracked by one
        /// are visible to the others and saved together.
        /// </summary>
        public RepositorioManager(FENREVIASharedEntities context)
        {
            this.Contexto = context;
            this.Plantas = new Repositorio<Planta>(context);
            this.Almacenes = new Repositorio<Almacen>(context);
            this.Articulos = new Repositorio<Articulo>(context);
            this.Articulos_KITs = new Repositorio<Articulo_KIT>(context);
            this.Clientes = new Repositorio<Cliente>(context);
            this.Asistentes = new Repositorio<Asistente>(context);
            this.Maquinas = new Repositorio<Maquina>(context);
            this.Usuarios = new Repositorio<Usuario>(context);
            this.MensajesEmail = new Repositorio<MensajeEMail>(context);
            this.Proveedores = new Repositorio<vw_Proveedor>(context);
            this.GruposProducto = new Repositorio<vw_GrupoProducto>(context);
            this.GruposTecnologicos = new Repositorio<vw_GrupoTecnologico>(context);
            this.Monedas = new Repositorio<Moneda>(context);
        }

        public void Dispose()
        {
            this.Contexto.Dispose();
        }

        /// <summary>
        /// Returns the number of entries the context reports as written.
        /// </summary>
        public int SaveChanges()
        {
            return this.Contexto.SaveChanges();
        }
    }
}
