/*
 * Abstract base that names the OAuth authorization-code flow, a per-controller user ID and a
 * callback path, which defaults to /AuthCallback/IndexAsync.
 */
using Google.Apis.Auth.OAuth2.Flows;
using System.Web.Mvc;

namespace Google.Apis.Auth.OAuth2.Mvc
{
    public abstract class FlowMetadata
    {
        public abstract string GetUserId(Controller controller);

        public abstract IAuthorizationCodeFlow Flow { get; }

        public virtual string AuthCallback
        {
            get { return @"/AuthCallback/IndexAsync"; }
        }
    }
}
