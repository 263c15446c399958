/*
 * Data row tying an IdPlanta and IdArticulo to a TipoFormula, a Secuencia, an ArticuloInterno and
 * a decimal Cantidad. IdPlanta is a string here, while other entities use short.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
    public class Material
    {
        public string IdPlanta { get; set; }
        public string IdArticulo { get; set; }
        public string TipoFormula { get; set; }
        public short Secuencia { get; set; }
        public string ArticuloInterno { get; set; }
        public decimal Cantidad { get; set; }
    }
}
