/*
 * A business id and description as returned by Calculadora/Negocios.
 */
using System.Web;

namespace FENREVIA.Ofertas.Services.Models
{
    public class Negocio
    {
        public short IdNegocio { get; set; }
        public string Descripcion { get; set; }

    }
}
