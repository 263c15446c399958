/*
 * Uses one EscenarioRepositorio per instance to list scenarios by a code fragment and to save and
 * read a scenario's text for one language. Languages are listed from a separate repository created
 * per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.DT.Negocio.Datos;

namespace FENREVIA.DT.Negocio.Dominio
{
    public class EscenarioAPI
    {
        private EscenarioRepositorio repositorio;

        #region Constructores

        public EscenarioAPI()
        {
            this.repositorio = new EscenarioRepositorio();
        }

        #endregion

        #region Métodos

        public List<Escenario> SeleccionarEscenarios(string filtro)
        {
            // Contains matches the fragment anywhere in Codigo, and ToList runs the query before
            // the list is returned.
            return repositorio.Seleccionar(p => p.Codigo.Contains(filtro)).ToList();
        }

        public void GuardarEscenario(Escenario_Idioma entity, string codigo)
        {
            this.repositorio.GuardarEscenarioIdioma(entity, codigo);
        }

        public List<Idioma> SeleccionarIdioma()
        {
            IdiomaRepositorio rep = new IdiomaRepositorio();

            return rep.Seleccionar(p => true).ToList();
        }

        /// <summary>
        /// Returns the Escenario_Idioma record for the numeric scenario id and the language id.
        /// </summary>
        public Escenario_Idioma ObtenerNormaIdioma(int idEscenario, string idIdioma)
        {
            return this.repositorio.ObtenerEscenarioIdioma(idEscenario, idIdioma);
        }

        #endregion
    }
}
