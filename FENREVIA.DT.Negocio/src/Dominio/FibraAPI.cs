/*
 * Sends reads, saves and deletes of fibra technical data to one FibraDTRepositorio held per
 * instance. The lookup lists (fibre types, titles, melting points, product conditioning) come from
 * that same repository, each queried with an always-true predicate and turned into a list with
 * ToList.
 */
using System.Collections.Generic;
using System.Linq;
using FENREVIA.DT.Negocio.Datos;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class FibraAPI
    {
        private FibraDTRepositorio repositorio;

        #region Constructores

        public FibraAPI()
        {
            this.repositorio = new FibraDTRepositorio();
        }

        #endregion

        #region Métodos

        public FibraDT ObtenerFibraDT(string id)
        {
            return repositorio.Obtener(id);
        }

        /// <summary>
        /// Checks existence through a new ArticuloAPI created on each call rather than through this
        /// class's repository.
        /// </summary>
        public bool ExisteArticulo(string idArticulo)
        {
            ArticuloAPI articuloAPI = new ArticuloAPI();
            return articuloAPI.ExisteArticulo(idArticulo);
        }

        public void GuardarFibraDT(FibraDT entity)
        {
            repositorio.Guardar(entity);
        }

        public void EliminarFibraDT(string idArticulo)
        {
            repositorio.Eliminar(idArticulo);
        }

        #endregion 
       
        #region Métodos en el api

        public List<TipoFibra> SeleccionarTiposFibra()
        {
            // The predicate a => true sets no condition, and ToList runs the query before the list
            // is returned.
            return repositorio.SeleccionarTiposFibra(a => true).ToList();
        }


        public List<TituloFibra> SeleccionarDescripcionesTipoFibra()
        {
            return repositorio.SeleccionarDescripcionesFibra(a => true).ToList();
        }


        public List<PuntoFusion> SeleccionarPuntosFusion()
        {
            return repositorio.SeleccionarPuntosFusion(a => true).ToList();
        }

        public List<ProductConditioning> SeleccionarProductConditioning()
        {
            return repositorio.SeleccionarProductConditioning(a => true).ToList();
        }
        #endregion
    }
}
