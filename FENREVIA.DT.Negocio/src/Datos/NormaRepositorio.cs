/*
 * Reads standards with their per-language descriptions, and upserts one description together with
 * its parent standard. GuardarNormaIdioma creates the Norma if it is missing, then adds or updates
 * the Norma_Idioma row for that standard and language. When the language is "ES" it also copies
 * the description onto the parent, and it writes everything in one SaveChanges. The queries
 * include the related languages eagerly, so callers can read every translation.
 */
using FENREVIA.DT.Negocio.Modelo;
using System;
using System.Linq;

namespace FENREVIA.DT.Negocio.Datos
{
    class NormaRepositorio : INormaRepositorio
    {
        /* CONTEXTO */
        private DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        public Norma Obtener(string id)
        {
            return dbContext.Normas.Find(id);
        }

        public Norma_Idioma ObtenerNormaIdioma(string idNorma, string idIdioma)
        {
            // The include path loads the parent Norma, all of its Norma_Idioma rows and each row's
            // Idioma, so the returned item reaches its sibling translations; the result is null
            // when no row matches.
            return dbContext.Norma_Idioma
                .Include("Norma.Norma_Idioma.Idioma")
                .FirstOrDefault(n => n.IdNorma == idNorma
                                        && n.IdIdioma == idIdioma);
        }

        public IQueryable<Norma> Seleccionar(System.Linq.Expressions.Expression<Func<Norma, bool>> predicate)
        {
            return dbContext.Normas
                .Include("Norma_Idioma.Idioma")
                .Where(predicate)
                .OrderBy(n => n.IdNorma);
        }

        public void Guardar(Norma entity)
        {
            throw new NotImplementedException();
        }

        public void GuardarNormaIdioma(Norma_Idioma entity)
        {
            Norma norma = dbContext.Normas.Find(entity.IdNorma);
            if (norma == null)
            {
                /* No esta en base de datos */
                norma = new Norma
                {
                    IdNorma = entity.IdNorma,
                    Descripcion = entity.Descripcion
                };
                dbContext.Normas.Add(norma);
            }

            Norma_Idioma item = dbContext.Norma_Idioma.Find(entity.IdNorma, entity.IdIdioma);
            if (item == null)
            {
                /* No esta en base de datos */
                item = dbContext.Norma_Idioma.Add(entity);
            }
            else
            {
                item.Descripcion = entity.Descripcion;
            }

            // A new standard starts with whatever description is saved first. Saving
            // ("N1","EN","Yarn") for a new N1 sets Norma.Descripcion to "Yarn", and only a later
            // save for "ES", such as "Hilo", overwrites it.
            if (item.IdIdioma == "ES")
            {
                norma.Descripcion = entity.Descripcion;
            }

            // One SaveChanges writes the new Norma and its translation together.
            dbContext.SaveChanges();
        }

        public void Eliminar(string id)
        {
            throw new NotImplementedException();
        }
    }
}
