/*
 * Web API setup run at startup. Attribute routes from the controllers' Route and RoutePrefix are
 * mapped first, then a conventional api/{controller}/{id} route, and the configuration is
 * finalized.
 */
using System.Web.Http;

namespace FENREVIA.Ofertas.Services
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Rutas de API web
            config.MapHttpAttributeRoutes();

            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
            // Runs configuration initialization now, at startup, rather than lazily on the first
            // request.
            config.EnsureInitialized();
        }
    }
}
