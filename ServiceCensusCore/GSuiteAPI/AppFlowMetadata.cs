/*
 * Supplies the Google OAuth authorization-code flow for this app. The constructor builds the flow
 * from a client ID and secret, four Admin Directory device scopes and an EFDataStore for tokens.
 * It stores the flow in a static field, so every instance returns the flow from the most recent
 * construction. GetUserId ties each browser session to a GUID, and AuthCallback sets the callback
 * path the flow uses.
 */
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Mvc;
using Google.Apis.Admin.Directory.directory_v1;
using GSuiteAPI;
using System;
using System.Web.Mvc;

namespace Google.Apis.Sample.MVC4
{
    public class AppFlowMetadata : FlowMetadata
    {
        /// <summary>
        /// The field is static, so all instances share it and each constructor call replaces it.
        /// </summary>
        private static IAuthorizationCodeFlow _flow;

        public AppFlowMetadata(string clientId, string clientSecret)
        {
            _flow = new GoogleAuthorizationCodeFlow(
                                     new GoogleServerInitializer()
                                     {
                                         ClientSecrets = new Auth.OAuth2.ClientSecrets()
                                         {
                                             ClientId = clientId,
                                             ClientSecret = clientSecret
                                         },
                                         Scopes = new[] {
                                                        DirectoryService.Scope.AdminDirectoryDeviceMobile ,
                                                        DirectoryService.Scope.AdminDirectoryDeviceMobileAction,
                                                        DirectoryService.Scope.AdminDirectoryDeviceMobileReadonly ,
                                                        DirectoryService.Scope.AdminDirectoryDeviceChromeos
                                                       },
                                         DataStore = new EFDataStore()
                                     });
        }

        /// <summary>
        /// Sets the userID in session to GUID
        /// </summary>
        /// <param name="controller">The controller whose session holds the user ID.</param>
        /// <returns>The user ID stored in the session.</returns>
        public override string GetUserId(Controller controller)
        {
            var user = controller.Session["user"];
            if (user == null)
            {
                // On the first request in a session a new GUID is stored, so later requests in the
                // same session return the same ID.
                user = Guid.NewGuid();
                controller.Session["user"] = user;
            }
            return user.ToString();
        }

        public override IAuthorizationCodeFlow Flow
        {
            get { return _flow; }
        }

        public override string AuthCallback
        {
            // Overrides the base class default with a path under the connect prefix.
            get { return @"/connect/AuthCallback/IndexAsync"; }
        }
    }
}
