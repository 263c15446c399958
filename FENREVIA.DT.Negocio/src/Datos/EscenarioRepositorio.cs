/*
 * Reads scenarios with their per-language texts and saves one language's text for a scenario.
 * Scenarios are found by Codigo when saving, creating the scenario first if needed. Both read
 * paths eagerly load the translations and each translation's language.
 */
using System;
using System.Data.Entity;
using System.Linq;
using FENREVIA.DT.Negocio.Modelo;
using FENREVIA.Shared.Common;

namespace FENREVIA.DT.Negocio.Datos
{
    class EscenarioRepositorio : IEscenarioRepositorio
    {
        DocumentacionTecnicaEntities dbContext = new DocumentacionTecnicaEntities();

        public Escenario Obtener(int id)
        {
            return dbContext.Escenarios.Find(id);
        }

        /// <summary>
        /// The include path loads the parent scenario together with all of its translations and
        /// their languages, not just the one requested.
        /// </summary>
        public Escenario_Idioma ObtenerEscenarioIdioma(int idEscenario, string idIdioma)
        {
            return dbContext.Escenario_Idioma
                        .Include("Escenario.Escenario_Idioma.Idioma")
                        .Where(e => e.IdEscenario == idEscenario && e.IdIdioma == idIdioma)
                        .FirstOrDefault();
        }

        /// <summary>
        /// Unlike the other repositories, no ordering is applied here.
        /// </summary>
        public IQueryable<Escenario> Seleccionar(System.Linq.Expressions.Expression<Func<Escenario, bool>> predicate)
        {
            return dbContext.Escenarios
                .Include("Escenario_Idioma.Idioma")
                .Where(predicate);
        }

        /// <summary>
        /// A new scenario is saved at once, so IdEscenario holds its stored key before the
        /// translation lookup below uses it.
        /// </summary>
        public void GuardarEscenarioIdioma(Escenario_Idioma entity, string codigo)
        {
            Escenario esc = dbContext.Escenarios.FirstOrDefault(e => e.Codigo == codigo);
            if (esc == null)
            {
                esc = new Escenario { Codigo = codigo };
                dbContext.Escenarios.Add(esc);
                dbContext.SaveChanges();
            }
            // Key values are passed in the order the model declares the composite key: scenario
            // first, then language.
            Escenario_Idioma ese = dbContext.Escenario_Idioma.Find(esc.IdEscenario, entity.IdIdioma);
            if (ese == null) {
                entity.IdEscenario = esc.IdEscenario;
                ese = dbContext.Escenario_Idioma.Add(entity);
            } else {
                ese.Descripcion = entity.Descripcion;
                // A null Documento keeps the stored document, so text can be edited without
                // resending the file.
                if (entity.Documento != null)
                {
                    ese.Documento = entity.Documento;
                }
            }
            dbContext.SaveChanges();
        }
    }
}
