/*
 * Forwards article queries to a single ArticuloRepositorio created in the constructor and shared
 * by every method: text search over name and code, an existence test, and lookups of an article's
 * plant and internal code.
 */
using System.Linq;
using FENREVIA.DT.Negocio.Datos;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class ArticuloAPI
    {
        private ArticuloRepositorio repositorio;

        public ArticuloAPI()
        {
            repositorio = new ArticuloRepositorio();
        }

        public IQueryable<Articulo> SeleccionarArticulos(string filtro)
        {
            // A row matches when filtro occurs anywhere in its Nombre or IdArticulo. The result
            // stays an IQueryable, so callers can add further operators before running it.
            return repositorio.Seleccionar(x => x.Nombre.Contains(filtro) || x.IdArticulo.Contains(filtro));
        }

        public bool ExisteArticulo(string idArticulo)
        {
            return repositorio.Obtener(idArticulo) != null;
        }

        public short ObtenerPlantaArticulo(string idArticulo)
        {
            return repositorio.ObtenerPlantaArticulo(idArticulo);
        }

        public string ObtenerArticuloInterno(string idArticulo)
        {
            return repositorio.ObtenerArticuloInterno(idArticulo);
        }
    }
}
