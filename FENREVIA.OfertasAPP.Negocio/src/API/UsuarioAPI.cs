/*
 * Wraps the user name and password in a Credenciales object and returns the string the service
 * sends back, or null on a non-success status.
 */
using FENREVIA.OfertasAPP.Negocio.Data;
using FENREVIA.OfertasAPP.Negocio.Model;
using System;
using System.Threading.Tasks;

namespace FENREVIA.OfertasAPP.Negocio.API
{
    public class UsuarioAPI
    {
        public async Task<string> ObtenerUsuario(string usuario, string password)
        {
            UserDataProvider dataProvider = new UserDataProvider();
            return await dataProvider.GetUser(new Credenciales() { Usuario = usuario, Password = password });
        }
    }
}
