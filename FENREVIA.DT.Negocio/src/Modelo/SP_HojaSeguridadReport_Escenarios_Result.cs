/*
 * Result row for one scenario: its id, its Descripcion and the Documento content as raw bytes.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class SP_HojaSeguridadReport_Escenarios_Result
    {
        public short IdEscenario { get; set; }
        public string Descripcion { get; set; }
        public byte[] Documento { get; set; }
    }
}
