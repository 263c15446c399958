/*
 * User name and password, sent as the JSON body when validating a user.
 */
namespace FENREVIA.OfertasAPP.Negocio.Model
{
    public class Credenciales
    {
        public string Usuario { get; set; }
        public string Password { get; set; }
    }
}
