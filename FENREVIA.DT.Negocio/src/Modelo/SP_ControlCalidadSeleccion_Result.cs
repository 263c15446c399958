/*
 * Result row pairing an IdArticulo with a Lote.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class SP_ControlCalidadSeleccion_Result
    {
        public string IdArticulo { get; set; }
        public string Lote { get; set; }
    }
}
