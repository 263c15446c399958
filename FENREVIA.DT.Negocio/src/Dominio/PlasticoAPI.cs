/*
 * Handles an article's plastic technical data and its child lists (polymers, raw materials by CAS,
 * SVHC entries) through one PlasticoDTRepositorio held per instance, which also saves, deletes and
 * recalculates. Catalogue lists such as additives, polymers, SVHC and plastic types come from
 * their own repositories, created on each call. The calculated technical information combines the
 * plant from ArticuloRepositorio with the repository's calculation.
 */
using System.Collections.Generic;
using System.Linq;
using FENREVIA.DT.Negocio.Datos;
using FENREVIA.DT.Negocio.Modelo;
using System.Data.Entity;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class PlasticoAPI
    {
        /// <summary>
        /// Shared by every read, save, delete and calculation in this class.
        /// </summary>
        private PlasticoDTRepositorio repositorio;

        #region Constructores

        public PlasticoAPI()
        {
            this.repositorio = new PlasticoDTRepositorio();
        }

        #endregion

        #region Métodos

        public PlasticoDT ObtenerPlasticoDT(string idArticulo)
        {
            return repositorio.Obtener(idArticulo);
        }

        public List<Aditivo> SeleccionarAditivos()
        {
            AditivoRepositorio rep = new AditivoRepositorio();
            return rep.Seleccionar(a => true).ToList();
        }

        /// <summary>
        /// Checks existence through a new ArticuloAPI rather than through this class's repository.
        /// </summary>
        public bool ExisteArticulo(string idArticulo)
        {
            ArticuloAPI articuloAPI = new ArticuloAPI();
            return articuloAPI.ExisteArticulo(idArticulo);
        }

        public void GuardarPlasticoDT(PlasticoDT entity)
        {
            repositorio.Guardar(entity);
        }

        public void EliminarPlasticoDT(string idArticulo)
        {
            repositorio.Eliminar(idArticulo);
        }

        

        #endregion

        #region Polímeros

        public List<Articulo_Polimero> ObtenerPolimeros(string id)
        {
            
            return repositorio.ObtenerPolimeros(id);
        }

        public void GuardarPolimero(Articulo_Polimero entity)
        {
            repositorio.GuardarPolimero(entity);
        }

        public List<Polimero> SeleccionarPolimeros()
        {
            PolimeroRepositorio rep = new PolimeroRepositorio();
            return rep.Seleccionar(p => true).ToList();
        }

        /// <summary>
        /// A polymer link is identified by the article id plus the short polymer id. Raw materials
        /// use the article id plus a string CAS id, and SVHC entries the article id plus a short
        /// id.
        /// </summary>
        public void EliminarPolimero(string idArticulo,short idPolimero)
        {
            repositorio.EliminarPolimero(idArticulo, idPolimero);
        }

        #endregion 

        #region Materias Primas

        public List<Articulo_CAS> ObtenerMateriasPrimas(string id)
        {
            return repositorio.ObtenerMateriasPrimas(id);
        }

        public void GuardarMateriaPrima(Articulo_CAS entity)
        {
             repositorio.GuardarMateriaPrima(entity);
        }

        public void EliminarMateriaPrima(string idArticulo, string idCAS)
        {
            repositorio.EliminarMateriaPrima(idArticulo,idCAS);
        }

        #endregion

        #region SVHC

        public List<Articulo_SVHC> ObtenerSVHC(string id)
        {
            return repositorio.ObtenerSVHC(id);
        }

        public void GuardarSVHC(Articulo_SVHC entity)
        {
            repositorio.GuardarSVHC(entity);
        }

        public List<SVHC> SeleccionarSVHC()
        {
            SVHCRepositorio rep = new SVHCRepositorio();
            return rep.Seleccionar(p => true).ToList();
        }

        public List<TipoPlasticoDT> SeleccionarTipos()
        {
            TipoPlasticoDTRepositorio rep = new TipoPlasticoDTRepositorio();
            return rep.Seleccionar(p => true).ToList();
        }

        public void EliminarSVHC(string idArticulo, short idSVHC)
        {
            repositorio.EliminarSVHC(idArticulo, idSVHC);
        }

        #endregion

        #region Composiciones

       /// <summary>
       /// The plant is looked up with idArticulo as given, without converting it to an internal
       /// code, and the parse throws if the stored procedure returns no row. The id and the plant
       /// are then passed to the repository's calculation.
       /// </summary>
       public PlasticoDT ObtenerInformacionTecnicaCalculada( string idArticulo)
       {
           ArticuloRepositorio articulosRepositorio = new ArticuloRepositorio();
           short planta = articulosRepositorio.ObtenerPlantaArticulo(idArticulo);
           
            return repositorio.ObtenerInformacionTecnicaCalculada( idArticulo , planta);
       }

       /// <summary>
       /// Passes only the article id to the repository; no plant is looked up here.
       /// </summary>
       public void ActualizarCalculo(string idArticulo)
       {
             repositorio.ActualizarCalculo(idArticulo);
       }
       #endregion 
    }
}
