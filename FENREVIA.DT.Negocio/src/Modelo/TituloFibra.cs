/*
 * Lookup entity: a short IdTitulo with its Descripcion.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class TituloFibra
    {
        public short IdTitulo { get; set; }
        public string Descripcion { get; set; }
    }
}
