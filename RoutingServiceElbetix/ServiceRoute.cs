/*
 * Rewrites a matching request's path to the prefix's .svc file and then returns null, so routing
 * treats the request as unmatched and the rewritten path reaches the service host. The factory and
 * service type passed to the constructor are not used. HostFactory builds a WebServiceHost for the
 * type named in constructorString.
 */
using System.ServiceModel.Web;
using System.Web;
using System.Web.Routing;

namespace System.ServiceModel.Activation
{
    /// <summary>
    /// Mono has no ServiceRoute: a request under the prefix is rewritten to the prefix's .svc file, whose WebServiceHost answers it.
    /// </summary>
    public class ServiceRoute : RouteBase
    {
        private readonly string _prefix;

        public ServiceRoute(string routePrefix, ServiceHostFactoryBase serviceHostFactory, Type serviceType)
        {
            _prefix = "~/" + routePrefix;
        }

        public override RouteData GetRouteData(HttpContextBase httpContext)
        {
            string path = httpContext.Request.AppRelativeCurrentExecutionFilePath;
            if (path.StartsWith(_prefix + "/", StringComparison.OrdinalIgnoreCase))
            {
                // With prefix "api", "~/api/users/1?x=2" is rewritten to "~/api.svc" with path
                // info "/users/1" and query "x=2". "~/api" alone does not match, because the
                // prefix must be followed by a slash.
                httpContext.RewritePath(_prefix + ".svc", path.Substring(_prefix.Length), httpContext.Request.QueryString.ToString());
            }
            return null;
        }

        public override VirtualPathData GetVirtualPath(RequestContext requestContext, RouteValueDictionary values)
        {
            return null;
        }

        public class HostFactory : ServiceHostFactory
        {
            public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
            {
                return new WebServiceHost(Type.GetType(constructorString), baseAddresses);
            }
        }
    }
}
