using System.Net;

namespace FENREVIA.Shared.Common
{
    public static class HttpHelper
    {
        /// <summary>
        /// The token is "user:password" (the user may carry a "DOMAIN\" prefix). An empty token
        /// gives the credentials of the running process.
        /// </summary>
        public static ICredentials GetNetworkCredentials(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return CredentialCache.DefaultCredentials;
            }

            var partes = token.Split(new[] { ':' }, 2);
            var usuario = partes[0].Split('\\');
            var password = partes.Length > 1 ? partes[1] : string.Empty;
            return usuario.Length > 1
                ? new NetworkCredential(usuario[1], password, usuario[0])
                : new NetworkCredential(usuario[0], password);
        }
    }
}
