/*
 * Reads representatives, either all of them ordered by Nombre or one by IdRepresentante, through a
 * RepositorioManager opened on a new OfertasEntities context for each call, and materializes each
 * result before the manager is disposed.
 */
using System.Collections.Generic;
using System.Linq;

using FENREVIA.Ofertas.Negocio.Datos;
using FENREVIA.Ofertas.Negocio.Modelo;

namespace FENREVIA.Ofertas.Negocio.API
{
    public class RepresentanteAPI
    {
        public IEnumerable<Representante> SeleccionarRepresentantes()
        {
            using (RepositorioManager repositorio = new RepositorioManager(new OfertasEntities()))
            {
                return repositorio.Representantes.SeleccionarTodos().OrderBy(r => r.Nombre).ToList();
            }
        }

        public Representante ObtenerRepresentante(string idRepresentante)
        {
            using (RepositorioManager repositorio = new RepositorioManager(new OfertasEntities()))
            {
                // FirstOrDefault yields the default value when no representative has that
                // identifier.
                return repositorio.Representantes.Seleccionar(r => r.IdRepresentante == idRepresentante).FirstOrDefault();
            }
        }
    }
}
