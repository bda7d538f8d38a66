using Microsoft.Graph;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using MqUtilsNET;
using System;
using System.Globalization;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;

namespace RecordImporter.Models
{
    /// <summary>
    /// Supplies Microsoft Graph requests with an app-only bearer token obtained from the configured
    /// client ID and app key.
    /// </summary>
    public class AzureAuthenticationProvider : IAuthenticationProvider
    {
        #region Inner Objects and Fields
        /// <summary>
        /// Holds the info of the Azure Secure Client config
        /// </summary>
        private string _clientId = string.Empty;
        /// <summary>
        /// Holds the info of the Azure Secure  App key Configuration
        /// </summary>
        private string _appKey = string.Empty;
        /// <summary>
        /// Holds the info of the Azure Secure AD Instance Configuration
        /// </summary>
        private string _aadInstance = string.Empty;
        /// <summary>
        /// Holds the info of the Azure Secure Tenant ID Configuration
        /// </summary>
        private string _tenantID = string.Empty;
        #endregion
        #region Constructor and Initializations
        /// <summary>
        /// Default Constructor
        /// </summary>
        public AzureAuthenticationProvider(string clientId, string appKey, string aadInstance, string tenantID)
        {
            _clientId = clientId;
            _appKey = appKey;
            _aadInstance = aadInstance;
            _tenantID = tenantID;
            // The app key is written as asterisks so it never reaches the log; the other settings
            // are logged as given.
            MqEventLog.LogInformation("AzureAuthenticationProvider AzureAuthenticationProvider was created with Client ID:" + clientId + "\nAppKey:****" + "\nAAD Instance:" + aadInstance + "\nTenant ID:" + tenantID, MqEventLog.EventLogLevel.elDebug);
        }
        #endregion
        /// <summary>
        /// Inherit from IAuthentication provider, to add the Secure authentication from Azure
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task AuthenticateRequestAsync(HttpRequestMessage request)
        {
            try
            {
                MqEventLog.LogInformation("AzureAuthenticationProvider.AuthenticateRequestAsync: client Id=" + _clientId + " appKey=****" + " aadInstance=" + _aadInstance + " tenantID=" + _tenantID, MqEventLog.EventLogLevel.elDebug);
                // With no name-identifier claim, userId stays empty and the token cache below is
                // created with that id.
                Claim userClaim = ClaimsPrincipal.Current.FindFirst("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier");
                string userId = string.Empty;
                if (userClaim != null)
                    userId = userClaim.Value;

                // _aadInstance must be a composite format string whose {0} placeholder receives
                // the tenant ID.
                string authority = String.Format(CultureInfo.InvariantCulture, _aadInstance, _tenantID);
                ClientCredential clientcred = new ClientCredential(_clientId, _appKey);

                AuthenticationContext authContext = new AuthenticationContext(authority, new ADALTokenCache(userId));
                // Client-credential flow, so the token is scoped to Graph and not tied to the
                // signed-in user.
                AuthenticationResult authResult = await authContext.AcquireTokenAsync("https://graph.microsoft.com/", clientcred);

                request.Headers.Add("Authorization", "Bearer " + authResult.AccessToken);
            }

            catch (Exception ex)
            {

                // Failures are logged and swallowed, so the request continues without an
                // Authorization header.
                MqEventLog.LogError("AzureAuthenticationProvider -> AuthenticateRequestAsync: " + ex);
            }
        }
    }
}
