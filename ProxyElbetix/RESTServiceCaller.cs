/*
 * Posts JSON to the bank's REST services with WebClient and adds the bearer token kept in
 * SessionResources. ValidateSession must have stored a token before any call with withToken set;
 * otherwise the header is just "Bearer " with nothing after it.
 */
using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProxyElbetix;

namespace CallerElbetixService
{
    public enum SessionStatus
    {
        Create,
        Reload
    }

    public class RESTServiceCaller
    {
        public bool ValidateSession(SessionStatus status)
        {
            if (status == SessionStatus.Create || String.IsNullOrEmpty(SessionResources.Token))
            {
                string response = string.Empty;
                if (!new CallerJson().GetPOSTResponse(ref response, string.Empty, string.Empty))
                {
                    throw new WebException(response);
                }
                // A reply without a "token" key stores null, and the method then returns false.
                SessionResources.Token = (string)JObject.Parse(response)["token"];
            }
            return !String.IsNullOrEmpty(SessionResources.Token);
        }

        public R GetPostResponse<T, R>(string baseUrl, string resource, T data, bool withToken)
        {
            return JsonConvert.DeserializeObject<R>(GetPostResponse(baseUrl, resource, data, withToken));
        }

        public string GetPostResponse<T>(string baseUrl, string resource, T data, bool withToken)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                if (withToken)
                {
                    client.Headers[HttpRequestHeader.Authorization] = "Bearer " + SessionResources.Token;
                }
                // UploadString sends a POST, and a non-success status throws WebException. baseUrl
                // and resource are joined with no separator added.
                return client.UploadString(baseUrl + resource, JsonConvert.SerializeObject(data));
            }
        }
    }
}
