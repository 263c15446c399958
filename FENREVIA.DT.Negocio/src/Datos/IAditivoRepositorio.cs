/*
 * Gets one additive by string id, or an IQueryable filtered by an expression predicate that
 * callers can keep composing.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Additives, read only.
    /// </summary>
    public interface IAditivoRepositorio
    {
        Aditivo Obtener(string id);
        IQueryable<Aditivo> Seleccionar(Expression<Func<Aditivo, bool>> predicate);
    }
}
