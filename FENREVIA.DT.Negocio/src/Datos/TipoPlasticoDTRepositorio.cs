/*
 * Offers a single filtered query over plastic types, sorted by Descripcion and left unexecuted for
 * the caller to refine or run.
 */
using System;
using System.Data.Entity;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.Shared.Common;

namespace FENREVIA.DT.Negocio.Datos
{
    class TipoPlasticoDTRepositorio : ITipoPlasticoDTRepositorio
    {
        DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        public IQueryable<TipoPlasticoDT> Seleccionar(System.Linq.Expressions.Expression<Func<TipoPlasticoDT, bool>> predicate)
        {
            return dbContext.TipoPlasticoDTs.Where(predicate).OrderBy(c => c.Descripcion);
        }
    }
}
