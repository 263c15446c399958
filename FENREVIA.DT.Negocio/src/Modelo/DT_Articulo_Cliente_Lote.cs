/*
 * The same article–customer pair as DT_Articulo_Cliente, plus a lot string.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
  public class DT_Articulo_Cliente_Lote
  {
    public string IdArticulo{get;set;}
    public string Cliente{get;set;}
    public string Lote{get;set;}
  }
}
