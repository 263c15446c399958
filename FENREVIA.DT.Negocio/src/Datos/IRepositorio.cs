/*
 * Generic contract for keyed entity storage: fetch one by key, query by predicate, save, and
 * delete.
 */
namespace FENREVIA.DT.Negocio.Datos
{
	using System;
	using System.Linq;

	public interface IRepositorio<TEntidad, TClave> where TEntidad : class
	{
		TEntidad Obtener(TClave id);

		IQueryable<TEntidad> Seleccionar(System.Linq.Expressions.Expression<Func<TEntidad, bool>> predicate);

		void Guardar(TEntidad entity);

		void Eliminar(TClave id);
	}
}
