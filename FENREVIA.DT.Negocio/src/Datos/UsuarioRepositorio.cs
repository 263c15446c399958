/*
 * Looks up users and roles through a context owned by the repository instance. Users can be found
 * by numeric key, by a filter or by login name; roles by a filter or by their description. Name
 * lookups return null when nothing matches.
 */
using System;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.Shared.Common;

namespace FENREVIA.DT.Negocio.Datos
{
    class UsuarioRepositorio : IUsuarioRepositorio
    {
        DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        public Usuario Obtener(int id)
        {
            return dbContext.Usuarios.Find(id);
        }

        public IQueryable<Usuario> Seleccionar(System.Linq.Expressions.Expression<Func<Usuario, bool>> predicate)
        {
            return dbContext.Usuarios.Where(predicate).OrderBy(c => c.IdUsuario);
        }

        /// <summary>
        /// Roles come back in whatever order the database returns, since no sort is applied.
        /// </summary>
        public IQueryable<Rol> ObtenerRoles(System.Linq.Expressions.Expression<Func<Rol, bool>> predicate)
        {
            return dbContext.Roles.Where(predicate);
        }

        /// <summary>
        /// The comparison runs in the database, so whether case matters depends on its collation;
        /// with duplicate names the first row returned wins.
        /// </summary>
        public Usuario ObtenerUsuario(string usuario)
        {
            return dbContext.Usuarios.
                Where(u => u.NombreUsuario == usuario).FirstOrDefault();
        }

        public Rol ObtenerRol(string rol)
        {
            return dbContext.Roles.
                Where(r => r.Descripcion == rol).FirstOrDefault();
        }
    }
}
