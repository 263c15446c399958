/*
 * Product group code with description and line.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class vw_GrupoProducto
    {
        public string GrupoProducto { get; set; }
        public string Descripcion { get; set; }
        public string Linea { get; set; }
    }
}
