/*
 * Checks the user name and password posted as Credenciales and answers with the user's display
 * name, or 404 when the check fails.
 */
using FENREVIA.Ofertas.Services.Datos;
using FENREVIA.Ofertas.Services.Models;
using System;
using System.Net.Http;
using System.Web.Http;

namespace FENREVIA.Ofertas.Services.Controllers
{
    [RoutePrefix("Usuario")]
    public class UserController : ApiController
    {
        [Route("ValidarUsuario")]
        [HttpPost]
        public IHttpActionResult ValidarUsuario(Credenciales credenciales)
        {
            var apiValidacionUsuario = new ValidacionUsuarioAPI();
            // CheckCredentials turns every failure into null, so a wrong password, an unknown user
            // and a directory error all end as 404 below.
            var nombreUsuario = apiValidacionUsuario.CheckCredentials(credenciales.Usuario, credenciales.Password);

            try
            {
                if (nombreUsuario != null)
                {
                    return Ok(nombreUsuario);
                }
                return NotFound();
            }
            catch (Exception ex)
            {
                return InternalServerError(ex);
            }
        }
    }
}
