/*
 * Reads, upserts and deletes FibraDT rows through an Entity Framework context that each repository
 * instance creates and keeps as a field. It also exposes filtered queries over the related lookup
 * tables. Obtener loads one fibre together with its article, conditioning and type. Guardar stamps
 * the modification time, then either copies the values onto the tracked row or adds a new one
 * before saving. The queries returned here run only when enumerated, so they need this context to
 * still be alive.
 */
using FENREVIA.DT.Negocio.Modelo;
using System;
using System.Data.Entity;
using System.Linq;

namespace FENREVIA.DT.Negocio.Datos
{
    class FibraDTRepositorio : IFibraDTRepositorio
    {
        /* CONTEXTO */
        private DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        public FibraDT Obtener(string id)
        {
            // SingleOrDefault returns null when no row has this IdArticulo and throws if more than
            // one does.
            return dbContext.FibraDTs
                .Include(f => f.Articulo)
                .Include(f => f.ProductConditioning)
                .Include(f => f.TipoFibra)
                .SingleOrDefault(f => f.IdArticulo == id);
        }

        public IQueryable<FibraDT> Seleccionar(System.Linq.Expressions.Expression<Func<FibraDT, bool>> predicate)
        {
            throw new NotImplementedException();
        }

        public void Guardar(FibraDT entity)
        {
            // The timestamp is set on the incoming entity before the lookup, so the update path
            // and the insert path both carry it.
            entity.FechaModificacion = DateTime.Now;

            FibraDT fibra = dbContext.FibraDTs.Find(entity.IdArticulo);
            // When the row exists, SetValues copies the entity's scalar properties onto the
            // tracked row by name; navigation properties are not copied.
            if (fibra != null)
            {
                /* Esta registrado en  la base de datos */
                dbContext.Entry(fibra).CurrentValues.SetValues(entity);
            }
            else
            {
                dbContext.FibraDTs.Add(entity);
            }

            dbContext.SaveChanges();
        }

        public void Eliminar(string id)
        {
            // Find looks among tracked entities before querying; an unknown id leaves the table
            // unchanged and skips SaveChanges.
            FibraDT fibra = dbContext.FibraDTs.Find(id);
            if (fibra != null)
            {
                dbContext.FibraDTs.Remove(fibra);
                dbContext.SaveChanges();
            }
        }

        public IQueryable<TipoFibra> SeleccionarTiposFibra(System.Linq.Expressions.Expression<Func<TipoFibra, bool>> predicate)
        {
            // Taking an Expression rather than a delegate keeps the result IQueryable, so the
            // filter is translated to SQL instead of running in memory.
            return dbContext.TipoFibras.Where(predicate);
        }

        public IQueryable<TituloFibra> SeleccionarDescripcionesFibra(System.Linq.Expressions.Expression<Func<TituloFibra, bool>> predicate)
        {
            return dbContext.TituloFibras.Where(predicate);
        }

        public IQueryable<PuntoFusion> SeleccionarPuntosFusion(System.Linq.Expressions.Expression<Func<PuntoFusion, bool>> predicate)
        {
            return dbContext.PuntoFusions.Where(predicate);
        }

        public IQueryable<ProductConditioning> SeleccionarProductConditioning(System.Linq.Expressions.Expression<Func<ProductConditioning, bool>> predicate)
        {
            return dbContext.ProductConditionings.Where(predicate);
        }
    }
}
