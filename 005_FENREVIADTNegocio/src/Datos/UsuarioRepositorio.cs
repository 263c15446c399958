using System;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.Shared.Common;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Users and roles are looked up here; none of these methods save changes.
    /// </summary>
    class UsuarioRepositorio : IUsuarioRepositorio
    {
        DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        public Usuario Obtener(int id)
        {
            return dbContext.Usuarios.Find(id);
        }

        public IQueryable<Usuario> Seleccionar(System.Linq.Expressions.Expression<Func<Usuario, bool>> predicate)
        {
            var query = dbContext.Usuarios.Where(predicate).OrderBy(c => c.IdUsuario);
            return query;
        }

        public IQueryable<Rol> ObtenerRoles(System.Linq.Expressions.Expression<Func<Rol, bool>> predicate)
        {
            // Roles come back unordered, so their order is whatever the database returns.
            var query = dbContext.Roles.Where(predicate);
            return query;
        }

        public Usuario ObtenerUsuario(string usuario)
        {
            // If several users share the name, the first one the database returns is used; null
            // means no match.
            var query = dbContext.Usuarios.
                Where(u => u.NombreUsuario == usuario).FirstOrDefault();
            return query;
        }

        public Rol ObtenerRol(string rol)
        {
            // Roles are matched by their description text; null is returned when none matches.
            var query = dbContext.Roles.
                Where(r => r.Descripcion == rol).FirstOrDefault();
            return query;
        }
    }
}
