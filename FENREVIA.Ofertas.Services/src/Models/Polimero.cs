/*
 * A polymer id and description as returned by Calculadora/Polimeros.
 */
using System.Web;

namespace FENREVIA.Ofertas.Services.Models
{
    public class Polimero
    {
        public short IdPolimero { get; set; }
        public string Descripcion { get; set; }

    }
}
