/*
 * Result row holding a CodigoArticulo and Bloqueado as an int, not a bool.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class SP_FichaTecnicaSeleccion_Result
    {
        public string CodigoArticulo { get; set; }
        public int Bloqueado { get; set; }
    }
}
