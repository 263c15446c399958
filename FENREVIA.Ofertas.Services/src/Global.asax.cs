/*
 * Runs once when the application starts: it registers the MVC areas and then applies
 * WebApiConfig.Register to the global Web API configuration.
 */
using FENREVIA.Shared.Common;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace FENREVIA.Ofertas.Services
{
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}
