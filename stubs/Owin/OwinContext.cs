// Stand-in for OWIN/Katana (Microsoft.Owin, Microsoft.Owin.Host.SystemWeb, Microsoft.Owin.Security.Cookies; not served):
// the members MSAuthController calls, over ASP.NET's forms-authentication ticket. The Azure AD sign-in that the OWIN
// middleware did is replaced by the sign-in page SignIn.aspx of the web app, which sets the forms-authentication cookie.
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Web;
using System.Web.Security;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        OwinRequest Request { get; }

        AuthenticationManager Authentication { get; }
    }

    public class OwinContext : IOwinContext
    {
        private readonly HttpContextBase _context;

        public OwinContext(HttpContextBase context)
        {
            _context = context;
        }

        public OwinRequest Request => new OwinRequest(_context.Request);

        public AuthenticationManager Authentication => new AuthenticationManager(_context);
    }

    public class OwinRequest
    {
        private readonly HttpRequestBase _request;

        public OwinRequest(HttpRequestBase request)
        {
            _request = request;
        }

        public HttpCookieCollection Cookies => _request.Cookies;
    }
}

namespace Microsoft.Owin.Security
{
    public class AuthenticationDescription
    {
        public string AuthenticationType { get; set; }
    }

    /// <summary>
    /// The signed-in user is the one of the forms-authentication cookie; signing out removes the cookie.
    /// </summary>
    public class AuthenticationManager
    {
        private readonly HttpContextBase _context;

        public AuthenticationManager(HttpContextBase context)
        {
            _context = context;
        }

        public ClaimsPrincipal User => _context.User as ClaimsPrincipal;

        public IEnumerable<AuthenticationDescription> GetAuthenticationTypes()
        {
            return new[] { new AuthenticationDescription { AuthenticationType = CookieAuthenticationDefaults.AuthenticationType } };
        }

        public void SignOut(params string[] authenticationTypes)
        {
            if (authenticationTypes.Contains(CookieAuthenticationDefaults.AuthenticationType))
            {
                FormsAuthentication.SignOut();
            }
        }
    }
}

namespace Microsoft.Owin.Security.Cookies
{
    public static class CookieAuthenticationDefaults
    {
        public const string AuthenticationType = "Cookies";
    }
}

namespace System.Web
{
    public static class HttpContextBaseExtensions
    {
        public static IOwinContext GetOwinContext(this HttpContextBase context)
        {
            return new OwinContext(context);
        }
    }

    public static class HttpRequestExtensions
    {
        public static IOwinContext GetOwinContext(this HttpRequestBase request)
        {
            return new OwinContext(request.RequestContext.HttpContext);
        }
    }
}

namespace Microsoft.Owin.Host.SystemWeb
{
    /// <summary>
    /// What the OWIN cookie middleware did: the user of the sign-in cookie (a forms-authentication ticket) as a claims
    /// identity (name, name identifier), and a request that needs a signed-in user sent to the sign-in page.
    /// (ASP.NET's own forms authentication is left off: on Mono a claims identity beside its forms identity brings the
    /// server down at the next request.)
    /// </summary>
    public class OwinHttpModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += (sender, e) =>
            {
                HttpContext context = ((HttpApplication)sender).Context;
                HttpCookie cookie = context.Request.Cookies[FormsAuthentication.FormsCookieName];
                FormsAuthenticationTicket ticket = cookie == null || cookie.Value == "" ? null : FormsAuthentication.Decrypt(cookie.Value);
                if (ticket != null && !ticket.Expired)
                {
                    context.User = new ClaimsPrincipal(new ClaimsIdentity(new[]
                    {
                        new Claim(ClaimTypes.Name, ticket.Name),
                        new Claim("name", ticket.Name),
                        new Claim(ClaimTypes.NameIdentifier, ticket.Name)
                    }, CookieAuthenticationDefaults.AuthenticationType));
                }
            };
            application.EndRequest += (sender, e) =>
            {
                HttpContext context = ((HttpApplication)sender).Context;
                if (context.Response.StatusCode == 401)
                {
                    context.Response.Redirect(FormsAuthentication.LoginUrl + "?ReturnUrl=" + HttpUtility.UrlEncode(context.Request.RawUrl), false);
                }
            };
        }

        public void Dispose()
        {
        }
    }
}
