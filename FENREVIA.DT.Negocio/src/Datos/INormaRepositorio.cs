/*
 * Adds to the generic standards repository the reading and saving of one standard's text per
 * language id.
 */
using FENREVIA.DT.Negocio.Modelo;

namespace FENREVIA.DT.Negocio.Datos
{
    /// <summary>
    /// Standards and their translations.
    /// </summary>
    public interface INormaRepositorio : IRepositorio<Norma, string>
    {
        Norma_Idioma ObtenerNormaIdioma(string idNorma, string idIdioma);
        void GuardarNormaIdioma(Norma_Idioma entity);
    }
}
