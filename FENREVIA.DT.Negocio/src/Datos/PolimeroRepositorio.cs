/*
 * Looks up polymers by their short key through an Entity Framework context that each instance
 * creates. Seleccionar returns a deferred query filtered by the caller's predicate and ordered by
 * Descripcion, not by key.
 */
using System;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    class PolimeroRepositorio : IPolimeroRepositorio
    {
        /* CONTEXTO */
        private DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        public Polimero Obtener(short id)
        {
            // Find checks entities this context already tracks before querying, and returns null
            // when no polymer has this id.
            return dbContext.Polimeros.Find(id);
        }

        public IQueryable<Polimero> Seleccionar(System.Linq.Expressions.Expression<Func<Polimero, bool>> predicate)
        {
            return dbContext.Polimeros
                .Where(predicate)
                .OrderBy(a => a.Descripcion);
        }

        public void Guardar(Polimero entity)
        {
            throw new NotImplementedException();
        }

        public void Eliminar(short id)
        {
            throw new NotImplementedException();
        }
    }
}
