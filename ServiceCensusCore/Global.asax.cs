/*
 * Registers the application's routes into the global route table once, at startup.
 */
using System.Web;
using System.Web.Routing;

namespace ServiceCensusCore
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
