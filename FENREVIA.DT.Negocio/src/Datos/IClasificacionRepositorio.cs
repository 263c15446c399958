/*
 * Gets one hazard classification by its short id, or an IQueryable filtered by an expression tree;
 * no member here changes data.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Hazard classifications, read only.
    /// </summary>
    public interface IClasificacionRepositorio
    {
        Clasificacion Obtener(short id);
        IQueryable<Clasificacion> Seleccionar(Expression<Func<Clasificacion, bool>> predicate);
    }
}
