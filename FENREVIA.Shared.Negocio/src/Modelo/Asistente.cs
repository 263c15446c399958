/*
 * Assistant entity; CalculadoraPermisos collects its IdAsistente strings.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class Asistente
    {
        public string IdAsistente { get; set; }

        public string Descripcion { get; set; }
    }
}
