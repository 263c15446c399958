using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq.Expressions;

namespace FENREVIA.Shared.Common.Data
{
    /// <summary>
    /// Reads and changes one entity set of a context; changes are written by the context's
    /// SaveChanges. Query results are complete lists, usable after the context is gone.
    /// </summary>
    public interface IRepositorio<T> where T : class
    {
        T Obtener(int id);
        IEnumerable<T> SeleccionarTodos();
        IEnumerable<T> Seleccionar(Expression<Func<T, bool>> predicado);
        IEnumerable<T> SeleccionarIncluye(Expression<Func<T, bool>> predicado, params Expression<Func<T, object>>[] incluir);
        void Anadir(T entidad);
        void Modificar(T entidad);
        void Eliminar(T entidad);
        void EliminarRango(IEnumerable<T> entidades);
        TContexto ContextoDB<TContexto>() where TContexto : DbContext;
    }
}
