/*
 * Reads classifications through a context owned by this repository instance, either by short key
 * or by a caller filter. Filtered results come back sorted alphabetically by Descripcion.
 */
using System;
using System.Data.Entity;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.Shared.Common;

namespace FENREVIA.DT.Negocio.Datos
{
    class ClasificacionRepositorio : IClasificacionRepositorio
    {
        DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        public Clasificacion Obtener(short id)
        {
            return dbContext.Clasificacion.Find(id);
        }

        public IQueryable<Clasificacion> Seleccionar(System.Linq.Expressions.Expression<Func<Clasificacion, bool>> predicate)
        {
            return dbContext.Clasificacion.Where(predicate).OrderBy(a => a.Descripcion);
        }
    }
}
