/*
 * Generic repository over one entity set of a caller-supplied DbContext. Reads run eagerly with
 * ToList, so results stay usable after the context is disposed. Add, Modify and Delete only change
 * entity state; nothing here calls SaveChanges or disposes the context, so the caller owns both.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;

namespace FENREVIA.Shared.Common.Data
{
    public class Repositorio<T> : IRepositorio<T> where T : class
    {
        /// <summary>
        /// Several repositories can share one context, so their changes are saved together.
        /// </summary>
        protected DbContext Contexto { get; private set; }

        public Repositorio(DbContext contexto)
        {
            Contexto = contexto;
        }

        /// <summary>
        /// The id is converted to the type of the entity's key, so a short key can be asked for
        /// with an int.
        /// </summary>
        public virtual T Obtener(int id)
        {
            var objectContext = ((IObjectContextAdapter)Contexto).ObjectContext;
            // Only the first key member is read, so Find is given a single key value.
            var clave = objectContext.CreateObjectSet<T>().EntitySet.ElementType.KeyMembers[0];
            var tipoClave = ((PrimitiveType)clave.TypeUsage.EdmType).ClrEquivalentType;
            // Convert.ChangeType(7, typeof(short)) yields (short)7, which Find needs to match a
            // short key. An id above 32767 throws OverflowException for such a key. Find returns
            // null when nothing matches.
            return Contexto.Set<T>().Find(Convert.ChangeType(id, tipoClave));
        }

        public virtual IEnumerable<T> SeleccionarTodos()
        {
            return Contexto.Set<T>().ToList();
        }

        public virtual IEnumerable<T> Seleccionar(Expression<Func<T, bool>> predicado)
        {
            // EF translates the predicate to SQL; ToList runs the query immediately.
            return Contexto.Set<T>().Where(predicado).ToList();
        }

        public virtual IEnumerable<T> SeleccionarIncluye(Expression<Func<T, bool>> predicado, params Expression<Func<T, object>>[] incluir)
        {
            IQueryable<T> consulta = Contexto.Set<T>();
            foreach (var ruta in incluir)
            {
                // Includes are added before the filter so the related data loads together with the
                // matching rows.
                consulta = consulta.Include(ruta);
            }
            return consulta.Where(predicado).ToList();
        }

        public virtual void Anadir(T entidad)
        {
            Contexto.Set<T>().Add(entidad);
        }

        public virtual void Modificar(T entidad)
        {
            // Marking the entity Modified attaches it if detached and flags every property for
            // update.
            Contexto.Entry(entidad).State = EntityState.Modified;
        }

        public virtual void Eliminar(T entidad)
        {
            Contexto.Entry(entidad).State = EntityState.Deleted;
        }

        public virtual void EliminarRango(IEnumerable<T> entidades)
        {
            // The list is copied first so that marking entities Deleted cannot change a collection
            // while it is being enumerated.
            foreach (var entidad in entidades.ToList())
            {
                Eliminar(entidad);
            }
        }

        public TContexto ContextoDB<TContexto>() where TContexto : DbContext
        {
            // The cast throws InvalidCastException if the context is not of the requested type.
            return (TContexto)Contexto;
        }
    }
}
