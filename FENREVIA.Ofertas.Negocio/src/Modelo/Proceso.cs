/*
 * Plain data holder pairing an IdProceso with its Descripcion text.
 */
namespace FENREVIA.Ofertas.Negocio.Modelo
{
    public class Proceso
    {
        public string IdProceso { get; set; }
        public string Descripcion { get; set; }
    }
}
