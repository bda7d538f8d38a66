// Stand-in for Google.Apis.Auth.Mvc (the MVC part of the Google APIs client library, not served): the authorization code
// web app of a controller and the action filter of the OAuth callback, on top of the served Google.Apis.Auth.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Auth.OAuth2.Web;

namespace Google.Apis.Auth.OAuth2.Mvc
{
    /// <summary>
    /// The authorization code flow of a controller's request: the callback is the flow meta-data's AuthCallback on the
    /// request's host, the state carries the request's URL, the user is the one the meta-data names for the controller.
    /// </summary>
    public class AuthorizationCodeMvcApp : AuthorizationCodeWebApp
    {
        /// <summary>
        /// Keeps the controller and meta-data private; Google.Apis.Auth.Mvc exposes them as the
        /// public properties Controller and FlowData, which this stub lacks.
        /// </summary>
        private readonly Controller _controller;
        private readonly FlowMetadata _flowData;

        public AuthorizationCodeMvcApp(Controller controller, FlowMetadata flowData)
            : base(flowData.Flow, new Uri(controller.Request.Url, flowData.AuthCallback).ToString(), controller.Request.Url.ToString())
        {
            _controller = controller;
            _flowData = flowData;
        }

        public Task<AuthResult> AuthorizeAsync(CancellationToken taskCancellationToken)
        {
            return AuthorizeAsync(_flowData.GetUserId(_controller), taskCancellationToken);
        }
    }
}

namespace Google.Apis.Auth.OAuth2.Mvc.Filters
{
    /// <summary>
    /// Hands the OAuth callback's query (code, error, state) to the action as its parameter "authorizationCode".
    /// </summary>
    public class AuthorizationCodeActionFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            System.Collections.Specialized.NameValueCollection query = filterContext.HttpContext.Request.QueryString;
            filterContext.ActionParameters["authorizationCode"] = new AuthorizationCodeResponseUrl
            {
                Code = query["code"],
                Error = query["error"],
                ErrorDescription = query["error_description"],
                ErrorUri = query["error_uri"],
                State = query["state"]
            };
            base.OnActionExecuting(filterContext);
        }
    }
}
