// Stand-in for ADAL (Microsoft.IdentityModel.Clients.ActiveDirectory), an Azure AD sign-in library: the served 5.3.0 takes
// only https authorities and asks a fixed Microsoft host for instance discovery, so it cannot get a token from a server on
// this machine. Kept: the members the user import and ServiceCensusCore call. The client-credentials flow is a form POST
// to <authority>/oauth2/token; the tokens are kept in the TokenCache, which the caller can serialize.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.IdentityModel.Clients.ActiveDirectory
{
    public class AuthenticationContext
    {
        private static readonly HttpClient _http = new HttpClient();
        private readonly string _authority;
        private readonly TokenCache _tokenCache;

        public AuthenticationContext(string authority, TokenCache tokenCache)
        {
            _authority = authority.TrimEnd('/');
            _tokenCache = tokenCache;
        }

        public async Task<AuthenticationResult> AcquireTokenAsync(string resource, ClientCredential clientCredential)
        {
            string key = _authority + "|" + resource + "|" + clientCredential.ClientId;
            // Unlike ADAL, whose notification arguments carry the cache and the client id to the
            // handlers, this stub passes arguments with no data.
            TokenCacheNotificationArgs args = new TokenCacheNotificationArgs();
            _tokenCache.BeforeAccess?.Invoke(args);
            AuthenticationResult result;
            if (!_tokenCache.Tokens.TryGetValue(key, out result) || result.ExpiresOn <= DateTimeOffset.UtcNow)
            {
                FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "grant_type", "client_credentials" },
                    { "client_id", clientCredential.ClientId },
                    { "client_secret", clientCredential.ClientSecret },
                    { "resource", resource }
                });
                using (HttpResponseMessage response = await _http.PostAsync(_authority + "/oauth2/token", form))
                {
                    string body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        // A failed token request throws HttpRequestException with the status and
                        // body; ADAL throws AdalServiceException.
                        throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase + ": " + body);
                    }
                    JObject token = JObject.Parse(body);
                    result = new AuthenticationResult { AccessToken = (string)token["access_token"], ExpiresOn = DateTimeOffset.UtcNow.AddSeconds((double)token["expires_in"]) };
                }
                _tokenCache.BeforeWrite?.Invoke(args);
                _tokenCache.Tokens[key] = result;
                _tokenCache.HasStateChanged = true;
            }
            _tokenCache.AfterAccess?.Invoke(args);
            return result;
        }
    }

    public class ClientCredential
    {
        public ClientCredential(string clientId, string clientSecret)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
        }

        public string ClientId { get; private set; }

        internal string ClientSecret { get; private set; }
    }

    public class AuthenticationResult
    {
        public string AccessToken { get; set; }

        public DateTimeOffset ExpiresOn { get; set; }
    }

    public delegate void TokenCacheNotification(TokenCacheNotificationArgs args);

    public class TokenCacheNotificationArgs
    {
    }

    public class TokenCache
    {
        internal Dictionary<string, AuthenticationResult> Tokens = new Dictionary<string, AuthenticationResult>();

        public TokenCacheNotification BeforeAccess { get; set; }

        public TokenCacheNotification AfterAccess { get; set; }

        public TokenCacheNotification BeforeWrite { get; set; }

        public bool HasStateChanged { get; set; }

        public byte[] Serialize()
        {
            // The cache is written as plain JSON of the token dictionary, which ADAL's own
            // serialized cache format does not match, so the two cannot read each other's state.
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Tokens));
        }

        public void Deserialize(byte[] state)
        {
            Tokens = state == null ? new Dictionary<string, AuthenticationResult>() : JsonConvert.DeserializeObject<Dictionary<string, AuthenticationResult>>(Encoding.UTF8.GetString(state));
        }

        public virtual void Clear()
        {
            Tokens.Clear();
            HasStateChanged = true;
        }
    }
}
