/*
 * Handles Google's OAuth redirect after the user responds to the consent page. When the response
 * carries a code, the code is exchanged for a token through the shared flow, and the user is sent
 * back to the URL recorded in the stored state. An error response is turned into a thrown
 * TokenResponseException. The flow and user ID both come from AuthResources.AppFlowMetadata, which
 * GSuiteController sets before it redirects the user to Google.
 */
using System;
using System.Threading.Tasks;
using System.Web.Mvc;
using Google;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Mvc;
using Google.Apis.Auth.OAuth2.Mvc.Filters;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Auth.OAuth2.Web;
using Google.Apis.Logging;

namespace ServiceCensusCore.Controllers
{
    [AuthorizationCodeActionFilter]
    public class AuthCallbackController : Controller
    {
        /// <summary>Gets the authorization code flow.</summary>
        protected IAuthorizationCodeFlow Flow { get { return FlowData.Flow; } }

        /// <summary>The user ID.</summary>
        protected string UserId
        {
            get { return FlowData.GetUserId(this); }
        }

        /// <summary>The flow meta-data.</summary>
        protected FlowMetadata FlowData
        {
            get { return AuthResources.AppFlowMetadata; }
        }

        /// <summary>Gets the application's logger.</summary>
        protected static readonly ILogger Logger = ApplicationContext.Logger.ForType<AuthCallbackController>();

        /// <summary>Throws a token response exception for the received error response.</summary>
        /// <param name="errorResponse">The error response.</param>
        protected ActionResult OnTokenError(TokenErrorResponse errorResponse)
        {
            throw new TokenResponseException(errorResponse);
        }

        [AsyncTimeout(10000)] // wait up to 10 seconds to aquire the Authorization Cde Result.
        public async Task<ActionResult> IndexAsync(AuthorizationCodeResponseUrl authorizationCode,
            System.Threading.CancellationToken taskCancellationToken)
        {
            try
            {

            // An empty code means Google sent error fields instead of a code. OnTokenError throws,
            // so its result is never actually returned.
            if (string.IsNullOrEmpty(authorizationCode.Code))
            {
                var errorResponse = new TokenErrorResponse(authorizationCode);
                Logger.Info("Received an error. The response is: {0}", errorResponse);
                return OnTokenError(errorResponse);
            }

            Logger.Debug("Received \"{0}\" code", authorizationCode.Code);

            var currentUri = Request.Url.ToString();

            // The redirect URI given to the exchange must match the one used when the code was
            // requested, so the query is dropped: ".../IndexAsync?code=x&state=y" becomes
            // ".../IndexAsync".
            currentUri = currentUri.Substring(0, currentUri.IndexOf("?"));
            // The flow saves the resulting token in its data store under UserId, where later
            // AuthorizeAsync calls find it.
            var token = await Flow.ExchangeCodeForTokenAsync(UserId, authorizationCode.Code,
             currentUri, System.Threading.CancellationToken.None).ConfigureAwait(false);

            // Extract the right state.
            var oauthState = await AuthWebUtility.ExtracRedirectFromState(
                Flow.DataStore, UserId, authorizationCode.State).ConfigureAwait(false);
            // oauthState is the original request URL saved under the state value when
            // authorization began, so the user goes back to the action that started it.
            return new RedirectResult(oauthState);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
