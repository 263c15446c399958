/*
 * Uses one NormaRepositorio per instance to list norms whose id contains a text fragment and to
 * save and read a norm's text for one language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.DT.Negocio.Datos;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class NormaAPI
    {
       private NormaRepositorio repositorio;

        #region Constructores

        public NormaAPI()
        {
            this.repositorio = new NormaRepositorio();
        }

        #endregion

        #region Métodos

        public List<Norma> SeleccionarNormas(string filtro)
       {
           // The fragment can appear anywhere in IdNorma, and ToList runs the query here.
           return repositorio.Seleccionar(p => p.IdNorma.Contains(filtro)).ToList();
       }

        public void GuardarNorma(Norma_Idioma entity)
        {
            this.repositorio.GuardarNormaIdioma(entity);
        }
       
        public Norma_Idioma ObtenerNormaIdioma(string idNorma, string idIdioma)
        {
            return this.repositorio.ObtenerNormaIdioma(idNorma, idIdioma);
        }

        #endregion
    }
}
