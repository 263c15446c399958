/*
 * Plain data holder pairing an IdSector with its Descripcion text.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    public class Sector
    {
        public string IdSector { get; set; }
        public string Descripcion { get; set; }
    }
}
