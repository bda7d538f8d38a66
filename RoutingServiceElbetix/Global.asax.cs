using System;
using System.Web;
using System.Web.Routing;
using System.ServiceModel.Channels;
using System.ServiceModel.Activation;

using System.Web.SessionState;

namespace RoutingServiceElbetix
{
    public class Global : System.Web.HttpApplication
    {

        /// <summary>
        /// ASP.NET calls this once per application domain, so routes are added only once.
        /// </summary>
        void Application_Start(object sender, EventArgs e)
        {
            // Code that runs on application startup
            RegisterRoutes();
        }

        /// <summary>
        /// Each URL prefix maps to one service type; WebServiceHostFactory hosts it with web HTTP
        /// endpoints, so no .svc file is needed.
        /// </summary>
        void RegisterRoutes()
        {
            RouteTable.Routes.Add(
                new ServiceRoute(
                    "Router",  // The base URL to this service
                    new  WebServiceHostFactory(),
                    typeof(Router)  // The service to expose
                )
            );
            RouteTable.Routes.Add(
               new ServiceRoute(
                   "Routing",  // The base URL to this service
                   new WebServiceHostFactory(),
                   typeof(Routing)  // The service to expose
               )
           );
        }

      
    }
}
