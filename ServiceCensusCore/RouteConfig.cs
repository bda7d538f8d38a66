using System.Web.Mvc;
using System.Web.Routing;

namespace ServiceCensusCore
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // Requests for the site root are not routed.
            routes.IgnoreRoute("");

            //Primary route
            routes.MapRoute(
                "vz",
                "vz/{project}/{view}/{id}",
                new { controller = "URLDispatcher", action = "Index", id = UrlParameter.Optional, view = UrlParameter.Optional, project = UrlParameter.Optional }
                );
           

            //The routes below are used within the container...but outside the container we need friendly, easy-to-type urls, and we need to keep backward compatibility
            routes.MapRoute(
                "ViewIcon",
                "{project}/ViewIcon/{id}",
                new { controller = "ViewIcon", action = "GetImage" }
                );

            // Routes match in registration order. This stays last because a URL like
            // "x/ViewIcon/5" also fits this pattern and would go to a controller named "x".
            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional }
                );

            
        }
    }


}
