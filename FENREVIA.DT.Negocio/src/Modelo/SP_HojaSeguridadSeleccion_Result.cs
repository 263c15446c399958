/*
 * Same shape as SP_FichaTecnicaSeleccion_Result: a CodigoArticulo with an int Bloqueado.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class SP_HojaSeguridadSeleccion_Result
    {
        public string CodigoArticulo { get; set; }
        public int Bloqueado { get; set; }
    }
}
