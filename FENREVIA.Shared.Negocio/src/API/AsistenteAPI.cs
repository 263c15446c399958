/*
 * Lists assistants from the shared repository, either all of them or only those a user may see.
 * The per-user overload asks PermisosAPI for the user's permitted assistant ids and then filters
 * the full list by them.
 */
using FENREVIA.Shared.Negocio.Datos;
using FENREVIA.Shared.Negocio.Modelo;
using System.Collections.Generic;
using System.Linq;

namespace FENREVIA.Shared.Negocio.API
{
    public class AsistenteAPI
    {
        public List<Asistente> SeleccionarAsistentes()
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                return repo.Asistentes.SeleccionarTodos().ToList();
            }
        }

        public List<Asistente> SeleccionarAsistentes(string usuario)
        {
            PermisosAPI permisosApi = new PermisosAPI();
            var asistentesUsuario = permisosApi.ObtenerAsistentesUsuario(usuario);

            return this.SeleccionarAsistentes(asistentesUsuario);
        }

        public List<Asistente> SeleccionarAsistentes(List<string> asistentesPermitidas)
        {
            using (var repo = new RepositorioManager(new FENREVIASharedEntities()))
            {
                // Assistants whose id is not in the permitted list are dropped, and the rest are
                // sorted by id. An empty list gives an empty result.
                return repo.Asistentes.SeleccionarTodos().Where(a => asistentesPermitidas.Contains(a.IdAsistente)).OrderBy(e => e.IdAsistente).ToList();
            }
        }
    }
}
