/*
 * Disposable repository manager contract whose SaveChanges returns an int.
 */
using System;

namespace FENREVIA.Shared.Negocio.Datos
{
	public interface IRepositorioManager : IDisposable
	{
		int SaveChanges();
	}
}
