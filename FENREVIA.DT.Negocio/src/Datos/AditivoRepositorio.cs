/*
 * Reads additives through an Entity Framework context that each repository instance creates and
 * keeps for its whole life. Lookups go by key or by a caller's filter, returned sorted by
 * IdAditivo.
 */
using System;
using System.Data.Entity;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.Shared.Common;

namespace FENREVIA.DT.Negocio.Datos
{
    class AditivoRepositorio : IAditivoRepositorio
    {
        DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        /// <summary>
        /// Find checks entities this context already tracks before querying, and returns null when
        /// no additive has that id.
        /// </summary>
        public Aditivo Obtener(string id)
        {
            return dbContext.Aditivos.Find(id);
        }

        public IQueryable<Aditivo> Seleccionar(System.Linq.Expressions.Expression<Func<Aditivo, bool>> predicate)
        {
            return dbContext.Aditivos.Where(predicate).OrderBy(a => a.IdAditivo);
        }
    }
}
