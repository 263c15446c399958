/*
 * Shape of one application returned by Calculadora/Aplicaciones, linked to its business through
 * IdNegocio.
 */
using System.Web;

namespace FENREVIA.Ofertas.Services.Models
{
    public class Aplicacion
    {
        public short IdAplicacion { get; set; }
        public short IdNegocio { get; set; }
        public string Descripcion { get; set; }
    }
}
