/*
 * Reads users and roles through one UsuarioRepositorio per instance and returns plain lists of
 * names or a yes/no answer, never the entities themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.DT.Negocio.Datos;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class UsuarioAPI
    {
        private UsuarioRepositorio repositorio;

        #region Constructores

        public UsuarioAPI()
        {
            this.repositorio = new UsuarioRepositorio();
        }

        #endregion

        #region Métodos

        public List<String> ObtenerRoles()
        {
            return repositorio.ObtenerRoles(r => true).Select(r => r.Descripcion).ToList();
        }

        /// <summary>
        /// An unknown user, or a user whose Roles collection is null, gives an empty list rather
        /// than null.
        /// </summary>
        public List<String> ObtenerRoles(String usuario)
        {
            Usuario entity = repositorio.ObtenerUsuario(usuario);

            if ((entity != null) && (entity.Roles != null))
            {
                return entity.Roles.Select(r => r.Descripcion).ToList();
            }
            else
            {
                return new List<String>();
            }
        }

        /// <summary>
        /// The same rule holds for roles: a missing role or a null Usuarios collection gives an
        /// empty list of user names.
        /// </summary>
        public List<String> ObtenerUsuarios(String rol)
        {
            Rol entity = repositorio.ObtenerRol(rol);

            if ((entity != null) && (entity.Usuarios != null))
            {
                return entity.Usuarios.Select(u => u.NombreUsuario).ToList();
            }
            else
            {
                return new List<String>();
            }
        }

        public bool ExisteRol(string roleName)
        {
            // Compares the description exactly. Count() > 0 counts every match, so duplicate
            // descriptions still return true.
            return repositorio.ObtenerRoles(r => r.Descripcion == roleName).Count() > 0;
        }

        #endregion
    }
}
