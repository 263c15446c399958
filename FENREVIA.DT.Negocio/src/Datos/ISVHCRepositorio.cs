/*
 * Gets one substance by int id, filters them as an IQueryable from an expression predicate, and
 * saves one entity at a time.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Substances of very high concern.
    /// </summary>
    public interface ISVHCRepositorio
    {
        SVHC Obtener(int id);
        IQueryable<SVHC> Seleccionar(Expression<Func<SVHC, bool>> predicate);
        void Guardar(SVHC entity);
    }
}
