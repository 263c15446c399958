/*
 * Reads, saves and deletes CAS records and their classifications through one Entity Framework
 * context owned by the repository instance. Every write method saves at once, so each call is its
 * own unit of work. Saving works as an upsert: the stored row is looked up first, then either
 * updated in place or added. Classifications are matched by the triple of CAS, standard and
 * classification type, not by their own id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.Shared.Common;

namespace FENREVIA.DT.Negocio.Datos
{
    class CASRepositorio : ICASRepositorio
    {
        DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        public CAS Obtener(string id)
        {
            return dbContext.CAS.Find(id);
        }

        public IQueryable<CAS> Seleccionar(System.Linq.Expressions.Expression<Func<CAS, bool>> predicate)
        {
            return dbContext.CAS.Where(predicate).OrderBy(c => c.IdCAS);
        }

        /// <summary>
        /// SetValues copies only scalar properties from the caller's object onto the tracked row,
        /// so related objects hung off the argument are not updated. When the id is not found, the
        /// argument itself becomes tracked as new.
        /// </summary>
        public void Guardar(CAS entity)
        {
            CAS ent = dbContext.CAS.Find(entity.IdCAS);
            if (ent != null)
            {
                dbContext.Entry(ent).CurrentValues.SetValues(entity);
            }
            else
            {
                dbContext.CAS.Add(entity);
            }
            dbContext.SaveChanges();
        }

        /// <summary>
        /// An unknown id is ignored silently, and nothing is saved.
        /// </summary>
        public void Eliminar(string id)
        {
            CAS cas = dbContext.CAS.Find(id);
            if (cas != null)
            {
                dbContext.CAS.Remove(cas);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Both related entities are eagerly loaded and the list is materialized here, so callers
        /// can read Norma and TipoClasificacion without a live query.
        /// </summary>
        public List<Clasificacion> ObtenerClasificacion(string idCAS)
        {
            return dbContext.Clasificacion
                .Include(x => x.Norma).Include(x => x.TipoClasificacion)
                .Where(x => x.IdCAS == idCAS).ToList();
        }

        /// <summary>
        /// Only Descripcion changes on an existing match; the key fields of the argument are
        /// ignored. If several rows share the triple, the first one returned is updated.
        /// </summary>
        public void GuardarClasificacion(Clasificacion entity)
        {
            Clasificacion clasif = dbContext.Clasificacion.FirstOrDefault
                (x => x.IdCAS == entity.IdCAS && x.IdNorma == entity.IdNorma &&
                x.IdTipoClasificacion == entity.IdTipoClasificacion);
            if (clasif != null)
            {
                clasif.Descripcion = entity.Descripcion;
            }
            else
            {
                dbContext.Clasificacion.Add(entity);
            }
            dbContext.SaveChanges();
        }

        /// <summary>
        /// SingleOrDefault throws if more than one row matches, which cannot happen while
        /// IdClasificacion is the key.
        /// </summary>
        public void EliminarClasificacion(short idClasificacion)
        {
            Clasificacion cl = dbContext.Clasificacion.SingleOrDefault(x => x.IdClasificacion == idClasificacion);
            if (cl != null)
            {
                dbContext.Clasificacion.Remove(cl);
                dbContext.SaveChanges();
            }
        }
    }
}
