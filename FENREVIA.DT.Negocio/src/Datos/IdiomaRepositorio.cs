/*
 * Looks up languages through an Entity Framework context that each instance creates. Obtener finds
 * one language by key, and Seleccionar returns a deferred query filtered by the caller's predicate
 * and sorted by IdIdioma.
 */
using System;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    class IdiomaRepositorio : IIdiomaRepositorio
    {
        /* CONTEXTO */
        private DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        public Idioma Obtener(string id)
        {
            // Find returns null when no language has this key.
            return dbContext.Idiomas.Find(id);
        }

        public IQueryable<Idioma> Seleccionar(System.Linq.Expressions.Expression<Func<Idioma, bool>> predicate)
        {
            return dbContext.Idiomas
                .Where(predicate)
                .OrderBy(a => a.IdIdioma);
        }

        public void Guardar(Idioma entity)
        {
            throw new NotImplementedException();
        }

        public void Eliminar(string id)
        {
            throw new NotImplementedException();
        }
    }
}
