/*
 * Technological group code with description.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class vw_GrupoTecnologico
    {
        public string GrupoTecnologico { get; set; }
        public string Descripcion { get; set; }
    }
}
