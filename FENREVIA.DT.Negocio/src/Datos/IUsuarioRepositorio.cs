/*
 * Gets users by int id, by a string value or by predicate, and roles by a string value or by a
 * composable predicate.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Users and roles, read only.
    /// </summary>
    public interface IUsuarioRepositorio
    {
        Usuario Obtener(int id);
        IQueryable<Usuario> Seleccionar(Expression<Func<Usuario, bool>> predicate);
        IQueryable<Rol> ObtenerRoles(Expression<Func<Rol, bool>> predicate);
        Usuario ObtenerUsuario(string usuario);
        Rol ObtenerRol(string rol);
    }
}
