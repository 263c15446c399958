/*
 * Gives filtered, ordered access to TipoClasificacion rows through its own Entity Framework
 * context.
 */
namespace FENREVIA.DT.Negocio.Datos
{
	using System;
	using System.Data;
	using System.Linq;
	using Modelo;

	internal class TipoClasificacionRepositorio : ITipoClasificacionRepositorio
	{

		private DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

		public FENREVIA.DT.Negocio.Modelo.TipoClasificacion Obtener(short id)
		{
			throw new NotSupportedException();
		}

		public IQueryable<FENREVIA.DT.Negocio.Modelo.TipoClasificacion> Seleccionar(System.Linq.Expressions.Expression<Func<FENREVIA.DT.Negocio.Modelo.TipoClasificacion, bool>> predicate)
		{
			// The caller's predicate is translated to SQL together with the ordering by
			// IdTipoClasificacion; the query stays deferred and runs only when enumerated, against
			// this repository's context.
			return this.dbContext.TipoClasificacions.Where(predicate).OrderBy(c => c.IdTipoClasificacion);
		}

		public void Guardar(FENREVIA.DT.Negocio.Modelo.TipoClasificacion entity)
		{
			throw new NotSupportedException();
		}

		public void Eliminar(short id)
		{
			throw new NotSupportedException();
		}
	}
}
