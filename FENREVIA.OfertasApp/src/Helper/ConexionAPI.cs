/*
 * Checks in two stages whether remote services can be reached and returns a Response whose Message
 * is a localized Textos string, ready for a view model to show in an alert.
 */
using FENREVIA.OfertasApp.Recursos;
using Plugin.Connectivity;
using System.Threading.Tasks;

namespace FENREVIA.OfertasApp.Helper
{
    public class ConexionAPI
    {
        public async Task<Response> CheckConnection()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = Textos.ErrorInternetApagado,
                };
            }

            // Reached only when the device reports a network: probes a fixed public host on port
            // 80 with a 5000 ms timeout, so a network with no outside access still fails.
            var isReachable = await CrossConnectivity.Current.IsRemoteReachable("google.com", 80, 5000);

            if (!isReachable)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = Textos.ComprobarConexion,
                };
            }

            return new Response
            {
                IsSuccess = true,
                Message = Textos.Ok,
            };
        }
    }
}
