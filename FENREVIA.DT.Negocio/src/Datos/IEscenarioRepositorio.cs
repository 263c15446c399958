/*
 * Gets exposure scenarios by int id or by predicate, and reads or saves one scenario's text for a
 * language; saving takes an extra string argument.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Exposure scenarios and their translations.
    /// </summary>
    public interface IEscenarioRepositorio
    {
        Escenario Obtener(int id);
        Escenario_Idioma ObtenerEscenarioIdioma(int idEscenario, string idIdioma);
        IQueryable<Escenario> Seleccionar(Expression<Func<Escenario, bool>> predicate);
        void GuardarEscenarioIdioma(Escenario_Idioma entity, string codigo);
    }
}
