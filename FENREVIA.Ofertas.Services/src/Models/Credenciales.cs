/*
 * User name and password posted to Usuario/ValidarUsuario.
 */
using System.Web;

namespace FENREVIA.Ofertas.Services.Models
{
    public class Credenciales
    {
        public string Usuario { get; set; }
        public string Password { get; set; }
    }
}
