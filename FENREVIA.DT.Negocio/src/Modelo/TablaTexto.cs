/*
 * Text row with a Descripcion stored under a Clave, plus two further string columns, CTSTCO and
 * CTLNCD.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class TablaTexto
    {
        public string CTSTCO { get; set; }
        public string Clave { get; set; }
        public string CTLNCD { get; set; }
        public string Descripcion { get; set; }
    }
}
