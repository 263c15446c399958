/*
 * Classifies an article by the technical data it already has and checks whether an article id or a
 * CAS id exists. Each call uses a fresh classifier or fresh repositories.
 */
using FENREVIA.DT.Negocio.Datos;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class InformacionTecnicaAPI
    {
        public InformacionTecnicaAPI()
        {
        }

        /// <summary>
        /// Clasificar must run before the queries that follow. Existing data is checked first,
        /// fibra before plástico, so an article that has both is classed as Fibra. With neither,
        /// EsArticuloFibra chooses between NuevoFibra and NuevoPlastico. articulo is assigned
        /// before the existence check, so it is set even when NoExiste is returned.
        /// </summary>
        public InformacionTecnicaClasificacion ClasificarArticulo(string idArticulo, out Articulo articulo)
        {
            ArticuloDTClasificador clasificador = new ArticuloDTClasificador(idArticulo);
            clasificador.Clasificar();
            articulo = clasificador.Articulo;

            if (clasificador.ExisteArticulo())
            {
                if (clasificador.ExisteInformacionFibra())
                    return InformacionTecnicaClasificacion.Fibra;

                if (clasificador.ExisteInformacionPlastico())
                    return InformacionTecnicaClasificacion.Plastico;

                if (clasificador.EsArticuloFibra())
                    return InformacionTecnicaClasificacion.NuevoFibra;
                else
                    return InformacionTecnicaClasificacion.NuevoPlastico;
            }
            else
                return InformacionTecnicaClasificacion.NoExiste;
        }

        public bool ExisteArticulo(string idArticulo)
        {
            ArticuloRepositorio repositorio = new ArticuloRepositorio();

            return repositorio.Obtener(idArticulo) != null;
        }

        public bool ExisteCAS(string idCAS)
        {
            CASRepositorio repositorio = new CASRepositorio();

            return repositorio.Obtener(idCAS) != null;
        }

    }
}
