/*
 * Warehouse entity with code, owning plant id plus its Planta navigation, a template article and
 * two flags.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class Almacen
    {
        public short IdAlmacen { get; set; }
        public string CodigoAlmacen { get; set; }
        public short IdPlanta { get; set; }
        public string ArticuloPlantilla { get; set; }
        public bool DesarrollaIgualaciones { get; set; }
        public bool Activo { get; set; }

        public virtual Planta Planta { get; set; }
    }
}
