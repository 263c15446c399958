/*
 * Extends the generic plastic-data repository with three per-article composition lists: polymers,
 * CAS raw materials and SVHC. Each list is read by article id, saved one entity at a time and
 * deleted by article id plus the item's key.
 */
using System.Collections.Generic;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Plastic data of articles, their composition (polymers, raw materials, SVHC) and the
    /// calculated proposal.
    /// </summary>
    public interface IPlasticoDTRepositorio : IRepositorio<PlasticoDT, string>
    {
        List<Articulo_Polimero> ObtenerPolimeros(string idArticulo);
        void GuardarPolimero(Articulo_Polimero entity);
        void EliminarPolimero(string idArticulo, short idPolimero);
        List<Articulo_CAS> ObtenerMateriasPrimas(string idArticulo);
        void GuardarMateriaPrima(Articulo_CAS entity);
        void EliminarMateriaPrima(string idArticulo, string idCAS);
        List<Articulo_SVHC> ObtenerSVHC(string idArticulo);
        void GuardarSVHC(Articulo_SVHC entity);
        void EliminarSVHC(string idArticulo, short idSVHC);
        /// <summary>
        /// Needs a plant id as well as the article id, while ActualizarCalculo takes the article
        /// alone.
        /// </summary>
        PlasticoDT ObtenerInformacionTecnicaCalculada(string idArticulo, short idPlanta);
        void ActualizarCalculo(string idArticulo);
    }
}
