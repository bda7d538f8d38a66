/*
 * Finds the user token for a request: first in the query string parameter t, then in the
 * VNUserToken cookie. When neither has a value, it makes a new random token. Errors in either
 * method are logged, not rethrown.
 */
using MqUtilsNET;
using System;

namespace ServiceCensusCore
{
    public static class Token
    {
        private const string COOKIE_TOKEN = "VNUserToken";
        public const string QS_TOKEN = "t";

        /// <summary>
        /// Gets the user token from the query string or the cookie, or creates a new one.
        /// </summary>
        public static string Get(System.Web.HttpRequestBase httpRequest)
        {
            string result = "";
            try
            {
                if (httpRequest != null)
                {
                    result = MqCenUtils.IfNull(httpRequest.QueryString.Get(QS_TOKEN));
                    // The cookie is checked only when the query string gives no token.
                    if (result == "")
                    {
                        System.Web.HttpCookie cookie = httpRequest.Cookies.Get(COOKIE_TOKEN);
                        if (cookie != null)
                        {
                            result = cookie.Value;
                        }

                        if (result == "")
                        {
                            // This method returns the new token but does not store it in a cookie.
                            result = Create();
                        }
                    }
                }
                else
                {
                    MqEventLog.LogInformation("httpRequest is null in Token.Get");
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return result;
        }

        public static string Create()
        {
            string result = "";
            try
            {
                // A GUID's 16 bytes encode to 24 Base64 characters ending in two padding signs.
                // Stripping the padding leaves 22 characters, and each plus or slash removed
                // shortens the token further, leaving only letters and digits.
                result = Convert.ToBase64String(Guid.NewGuid().ToByteArray()) ;
                result = result.Replace("=", "");
                result = result.Replace("+", "");
                result = result.Replace("/", "");
                result = result.Replace(@"\", "");

            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return result;

        }

    }
    
   
}
