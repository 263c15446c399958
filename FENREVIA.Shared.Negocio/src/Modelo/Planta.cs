/*
 * Plant entity; CalculadoraPermisos puts its CodigoPlanta into PlantasAcceso, and AlmacenPrincipal
 * links to one Almacen.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class Planta
    {
        public short IdPlanta { get; set; }
        public string CodigoPlanta { get; set; }
        public string ArticuloPlantilla { get; set; }
        public string Responsable { get; set; }
        public short IdAlmacenPrincipal { get; set; }
        public string Ubicacion { get; set; }

        public virtual Almacen AlmacenPrincipal { get; set; }
    }
}
