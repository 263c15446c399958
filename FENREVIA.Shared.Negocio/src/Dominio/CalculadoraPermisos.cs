/*
 * Builds a PermisosAccesoInfo from a Usuario, its roles and its own permission record.
 * CalcularPermisos sets the administrator flag, the access flag and the language. Only when the
 * user has access and is not an administrator does it also work out the VA and cost flags and
 * merge plants, assistants and policies from every role, adding the user's own plants and
 * assistants. A null user or a null Roles collection returns the constructor defaults.
 */
using System.Collections.Generic;
using System.Linq;
using FENREVIA.Shared.Common.Enums;
using FENREVIA.Shared.Negocio.Modelo;

namespace FENREVIA.Shared.Negocio.Dominio
{
    class CalculadoraPermisos
    {
        private const short IdRolIdiomaIngles = 2;
        private const short IdRolIdiomaFrances = 3;

        public PermisosAccesoInfo CalcularPermisos(Usuario usuario)
        {
            var permisos = new PermisosAccesoInfo();

            if (usuario != null && usuario.Roles != null)
            {
                // The Count check is needed because All on an empty collection returns true.
                // Without it, a user with no roles would count as an administrator.
                permisos.EsAdministrador = (usuario.Roles.Count > 0)
                                                ? usuario.Roles.All(r => r.EsAdministrador)
                                                : false;

                permisos.TieneAcceso = TienePermisosAsignados(usuario);
                permisos.Idioma = ObtenerIdioma(usuario);

                // Administrators keep false VA and cost flags and empty lists; TieneAccesoPolitica
                // still lets them through via EsAdministrador.
                if (!permisos.EsAdministrador && permisos.TieneAcceso)
                {
                    // Every role must carry Permisos with PermiteVA before the user's own flag is
                    // consulted, and a missing user record then counts as allowed. Example: two
                    // roles allowing VA and a null usuario.Permisos give true, while one role
                    // without Permisos gives false. With no roles, access implies usuario.Permisos
                    // exists, so its flag decides.
                    permisos.TieneAccesoVA = usuario.Roles.Count == 0 || usuario.Roles.All(r => r.Permisos != null && r.Permisos.PermiteVA)
                        ? (usuario.Permisos != null)
                            ? usuario.Permisos.PermiteVA
                                : true
                    : false;
                    // Same rule as VA, applied to PermiteCoste.
                    permisos.TieneAccesoCoste = usuario.Roles.Count == 0 || usuario.Roles.All(r => r.Permisos != null && r.Permisos.PermiteCoste)
                        ? (usuario.Permisos != null)
                            ? usuario.Permisos.PermiteCoste
                                : true
                    : false;

                    var listaPlantasPermitidas = new List<Planta>();
                    var listaAsistentesPermitidas = new List<Asistente>();
                    var listaPoliticasPermitidas = new List<PoliticaSeguridad>();

                    // Permisos plantas y asistentes a partir de sus roles
                    usuario.Roles.ToList().ForEach(r =>
                    {
                        if (r.Permisos != null)
                        {
                            listaPlantasPermitidas.AddRange(r.Permisos.Plantas.ToList());
                        }
                    });

                    usuario.Roles.ToList().ForEach(r =>
                    {
                        if (r.Permisos != null)
                        {
                            listaAsistentesPermitidas.AddRange(r.Permisos.Asistentes.ToList());
                        }
                    });

                    // Politicas de seguridad a partir de sus roles
                    usuario.Roles.ToList().ForEach(r =>
                    {
                        listaPoliticasPermitidas.AddRange(r.PoliticasSeguridad.ToList());
                    });

                    // Añadimos ahora los permisos que tenemos almacenados para el usuario (solo plantas y asistentes)
                    if (usuario.Permisos != null)
                    {
                        listaPlantasPermitidas.AddRange(usuario.Permisos.Plantas.ToList());
                        listaAsistentesPermitidas.AddRange(usuario.Permisos.Asistentes.ToList());
                    }

                    // Distinct collapses grants repeated across roles and the user. For example,
                    // plant X granted by two roles appears once.
                    permisos.PlantasAcceso = listaPlantasPermitidas.Select(p => p.CodigoPlanta).Distinct().ToList();
                    permisos.AsistentesAcceso = listaAsistentesPermitidas.Select(a => a.IdAsistente).Distinct().ToList();
                    // Policies come only from roles, since the per-user record carries none.
                    permisos.PoliticasAcceso = listaPoliticasPermitidas.Select(p => p.Nombre).Distinct().ToList();
                }
            }
            return permisos;
        }

        /// <summary>
        /// English only when the user holds role 2 and not role 3; holding both, or neither, gives
        /// Castellano.
        /// </summary>
        private string ObtenerIdioma(Usuario usuario)
        {
            if (usuario.Roles.Any(r => r.IdRol == IdRolIdiomaIngles))
            {
                if (!usuario.Roles.Any(r => r.IdRol == IdRolIdiomaFrances))
                {
                    return Idiomas.Ingles;
                }
            }

            return Idiomas.Castellano;
        }

        private bool TienePermisosAsignados(Usuario usuario)
        {
            // Access needs at least one role or a per-user permission record, even an empty one.
            return usuario.Roles.Count > 0 || usuario.Permisos != null;
        }
    }
}
