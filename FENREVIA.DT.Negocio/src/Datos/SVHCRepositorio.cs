/*
 * Reads and saves SVHC records through a context owned by the repository instance. Filtered
 * results come sorted by Descripcion, and Guardar adds or updates by IdSVHC.
 */
using System;
using System.Data.Entity;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.Shared.Common;

namespace FENREVIA.DT.Negocio.Datos
{
    class SVHCRepositorio : ISVHCRepositorio
    {
        DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        /// <summary>
        /// The int id is narrowed to short before Find, so callers must stay within -32768 to
        /// 32767; under default unchecked arithmetic 40000 would become -25536.
        /// </summary>
        public SVHC Obtener(int id)
        {
            return dbContext.SVHCs.Find((short)id);
        }

        public IQueryable<SVHC> Seleccionar(System.Linq.Expressions.Expression<Func<SVHC, bool>> predicate)
        {
            return dbContext.SVHCs.Where(predicate).OrderBy(s => s.Descripcion);
        }

        /// <summary>
        /// SingleOrDefault always queries the database, unlike Find; on a match only scalar values
        /// are copied onto the tracked row.
        /// </summary>
        public void Guardar(SVHC entity)
        {
            SVHC svhc = dbContext.SVHCs.SingleOrDefault(s => s.IdSVHC == entity.IdSVHC);
            if (svhc != null)
            {
                dbContext.Entry(svhc).CurrentValues.SetValues(entity);
            }
            else
            {
                dbContext.SVHCs.Add(entity);
            }
            dbContext.SaveChanges();
        }
    }
}
