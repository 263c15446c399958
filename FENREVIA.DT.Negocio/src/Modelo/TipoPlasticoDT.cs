/*
 * Lookup entity: a short IdTipoPlasticoDT with its Descripcion.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class TipoPlasticoDT
    {
        public short IdTipoPlasticoDT { get; set; }
        public string Descripcion { get; set; }
    }
}
