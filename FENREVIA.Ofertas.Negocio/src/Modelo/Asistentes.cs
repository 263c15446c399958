/*
 * Identifier and description of a sales assistant.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    /// <summary>
    /// Sales assistant.
    /// </summary>
    public class Asistentes
    {
        public string IdAsistente { get; set; }
        public string Descripcion { get; set; }
    }
}
