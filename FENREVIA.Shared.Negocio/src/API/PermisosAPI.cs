/*
 * Resolves a user's access by user name. Every public method opens and disposes its own repository
 * context. ObtenerPermisosAccesoUsuario loads the user with permissions and roles and hands it to
 * CalculadoraPermisos. The plant and assistant lists build on that result, and for administrators
 * they are widened to every stored row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.Shared.Negocio.Datos;
using FENREVIA.Shared.Negocio.Modelo;
using FENREVIA.Shared.Negocio.Dominio;

namespace FENREVIA.Shared.Negocio.API
{
	public class PermisosAPI
	{
		public PermisosAccesoInfo ObtenerPermisosAccesoUsuario(string nombreUsuario)
		{
			using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
			{
				// SingleOrDefault gives null when no user has this name and throws if several do.
				Usuario usuario = repo.Usuarios.SeleccionarIncluye(
					u => u.NombreUsuario == nombreUsuario,
					i => i.Permisos.Plantas,
					i => i.Permisos.Asistentes,
					i => i.Roles.Select(r => r.Permisos.Plantas),
					i => i.Roles.Select(r => r.Permisos.Asistentes),
					i => i.Roles.Select(r => r.PoliticasSeguridad)
					).SingleOrDefault();

				CalculadoraPermisos calculadora = new CalculadoraPermisos();
				return calculadora.CalcularPermisos(usuario);
			}
		}

		public bool TieneAccesoPolitica(string nombreUsuario, string politica)
		{
			using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
			{
				// The Any guard matters because All is true on an empty set. Without it, a user
				// with no roles would pass as an administrator.
				Usuario usuario = repo.Usuarios.Seleccionar(u => u.NombreUsuario == nombreUsuario &&
																	((u.Roles.Any() && u.Roles.All(r => r.EsAdministrador)) ||
																		u.Roles.SelectMany(r => r.PoliticasSeguridad)
																			.Select(p => p.Nombre).Contains(politica))).SingleOrDefault();

				return usuario != null;
			}
		}

		public List<string> ObtenerPlantasUsuario(string nombreUsuario)
		{
			PermisosAccesoInfo permisos = ObtenerPermisosAccesoUsuario(nombreUsuario);
			List<string> plantas;

			// Administrators get every plant code, sorted. Everyone else gets PlantasAcceso
			// exactly as the calculator built it.
			if (permisos.EsAdministrador)
			{
				using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
				{
					plantas = repo.Plantas.SeleccionarTodos().Select(p => p.CodigoPlanta).OrderBy(p => p).ToList();
				}
			}
			else
			{
				plantas = permisos.PlantasAcceso;
			}

			return plantas;
		}
		public List<string> ObtenerAsistentesUsuario(string nombreUsuario)
		{
			PermisosAccesoInfo permisos = ObtenerPermisosAccesoUsuario(nombreUsuario);
			List<string> asistentes;

			// This mirrors the plant rule: administrators get every assistant id, sorted
			// ascending.
			if (permisos.EsAdministrador)
			{
				using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
				{
					asistentes = repo.Asistentes.SeleccionarTodos().Select(a => a.IdAsistente).OrderBy(a => a).ToList();
				}
			}
			else
			{
				asistentes = permisos.AsistentesAcceso;
			}

			return asistentes;
		}
	}
}
