// Part of the Google.Apis.Auth.Mvc stand-in (see AuthorizationCodeMvcApp.cs): the initializer of Google's authorization
// code flow with Google's OAuth addresses on the server that the setting GOOGLE_BASE_URL (an environment variable)
// names, Google's own when it is not set.
using System;
using Google.Apis.Auth.OAuth2.Flows;

namespace Google.Apis.Auth.OAuth2.Mvc
{
    public class GoogleServerInitializer : GoogleAuthorizationCodeFlow.Initializer
    {
        public GoogleServerInitializer()
            : base(Url(GoogleAuthConsts.OidcAuthorizationUrl), Url(GoogleAuthConsts.OidcTokenUrl), Url(GoogleAuthConsts.RevokeTokenUrl))
        {
        }

        private static string Url(string googleUrl)
        {
            string baseUrl = Environment.GetEnvironmentVariable("GOOGLE_BASE_URL");
            return string.IsNullOrEmpty(baseUrl) ? googleUrl : baseUrl.TrimEnd('/') + new Uri(googleUrl).PathAndQuery;
        }
    }
}
