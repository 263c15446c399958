/*
 * Pairs an article id with a customer string; both are plain strings.
 */
namespace FENREVIA.DT.Negocio.Modelo
{
  public class DT_Articulo_Cliente
  {
    public string IdArticulo{get;set;}
    public string Cliente{get;set;}
  }
}
