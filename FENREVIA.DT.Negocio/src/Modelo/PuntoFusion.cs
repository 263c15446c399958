/*
 * Lookup entity: a short IdPuntoFusion with its Descripcion.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class PuntoFusion
    {
        public short IdPuntoFusion { get; set; }
        public string Descripcion { get; set; }
    }
}
