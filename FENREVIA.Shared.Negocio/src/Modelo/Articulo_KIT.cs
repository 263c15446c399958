/*
 * Row of Articulos_KITs pairing two article codes with a plant.
 */
namespace FENREVIA.Shared.Negocio.Modelo
{
    public partial class Articulo_KIT
    {
        public string Articulo { get; set; }

        public string ArticuloInterno { get; set; }

        public string Planta { get; set; }
        
    }
}
