/*
 * Offers only a predicate-filtered IQueryable of plastic types: no lookup by id and no save,
 * unlike the sibling repositories.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Plastic types, listed only.
    /// </summary>
    public interface ITipoPlasticoDTRepositorio
    {
        IQueryable<TipoPlasticoDT> Seleccionar(Expression<Func<TipoPlasticoDT, bool>> predicate);
    }
}
