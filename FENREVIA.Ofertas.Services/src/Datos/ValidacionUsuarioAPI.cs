/*
 * Validates a user name and password against the Windows domain through
 * System.DirectoryServices.AccountManagement. It returns the user's display name, or null when
 * validation fails or anything throws.
 */
using System.DirectoryServices.AccountManagement;
using System.Web;

namespace FENREVIA.Ofertas.Services.Datos
{
    class ValidacionUsuarioAPI
    {
        public string CheckCredentials(string userName, string password)
        {
            // Validation uses the name with the domain suffix appended, while the lookup below
            // uses the bare name.
            string usuarioDominio = userName + "@corp.example";

            try
            {
                using (PrincipalContext principalContext = new PrincipalContext(ContextType.Domain, "corp.example"))
                {
                    if (principalContext.ValidateCredentials(usuarioDominio, password))
                    {
                        using (UserPrincipal user = UserPrincipal.FindByIdentity(principalContext, userName))
                        {
                            // If FindByIdentity finds no user, reading DisplayName throws, and the
                            // catch turns that into null.
                            return user.DisplayName;
                        }
                    }
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }       
    }
}
