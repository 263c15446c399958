/*
 * Extends the generic fibre-data repository with four lookup lists: fibre types, fibre titles,
 * melting points and product conditioning. Each is filtered by an expression predicate and
 * returned as IQueryable, so callers can keep composing the query.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Fibre data of articles and the fibre lookup lists.
    /// </summary>
    public interface IFibraDTRepositorio : IRepositorio<FibraDT, string>
    {
        IQueryable<TipoFibra> SeleccionarTiposFibra(Expression<Func<TipoFibra, bool>> predicate);
        IQueryable<TituloFibra> SeleccionarDescripcionesFibra(Expression<Func<TituloFibra, bool>> predicate);
        IQueryable<PuntoFusion> SeleccionarPuntosFusion(Expression<Func<PuntoFusion, bool>> predicate);
        IQueryable<ProductConditioning> SeleccionarProductConditioning(
            Expression<Func<ProductConditioning, bool>> predicate);
    }
}
