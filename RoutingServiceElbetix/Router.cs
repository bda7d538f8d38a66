/*
 * Exposes four WCF REST GET endpoints, each returning a token string obtained through a different
 * method of one CallerJson instance. Every endpoint follows the same pattern: make the call, log
 * the response length, and return the response. On failure it logs the exception message and
 * rethrows, so the caller gets the error instead of an empty string. Only the RestSharp endpoint
 * requests JSON response formatting.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using CallerElbetixService;
using MqUtilsNET;
using ProxyElbetix.Entities;
using System.ServiceModel.Activation;
using RestSharp;
namespace RoutingServiceElbetix
{
    /// <summary>
    /// PerCall creates a new Router, and so a new CallerJson, for each request, so no caller state
    /// carries over between requests.
    /// </summary>
    [ServiceContract]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class Router
    {
        CallerJson _callerJson = new CallerJson();
        [OperationContract]
        [WebGet(UriTemplate = "GetToken")]
        public string GetToken()
        {
            string resultDescription = "";
            try
            {
                // The token comes back through the ref argument, not a return value; if the call
                // throws, resultDescription is never returned.
                _callerJson.GetPOSTResponse(ref resultDescription, string.Empty, string.Empty);
                // The null-coalescing makes a null response log length 0 instead of throwing here.
                MqEventLog.LogInformation("Token response received, length " + (resultDescription ?? string.Empty).Length);
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                // A bare throw rethrows the original exception with its stack trace after only its
                // message is logged.
                throw;
            }
            return resultDescription;

        }
        [OperationContract]
        [WebGet(UriTemplate = "GetTokenByFactory")]
        public string GetTokenByFactory()
        {
            string response = "";
            try
            {
                response = _callerJson.GetResponseByFactory();
                MqEventLog.LogInformation("Token response received, length " + (response ?? string.Empty).Length);
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }
            return response;
        }
        [OperationContract]
        [WebGet(UriTemplate = "GetTokenByWebClient")]
        public string GetTokenByWebClient()
        {
            string response = "";
            try
            {
                response = _callerJson.GetResponseByWebClient();
                MqEventLog.LogInformation("Token response received, length " + (response ?? string.Empty).Length);
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }
            return response;
        }
        [OperationContract]
        [WebGet(UriTemplate = "GetTokenByRestSharp", ResponseFormat = WebMessageFormat.Json)]
        public string GetTokenByRestSharp()
        {
            string response = "";
            try
            {
                // Only the response body is returned; with the Json format, WCF sends this string
                // as a quoted JSON string literal.
                response = _callerJson.GetResponseRESTSharp().Content;
                MqEventLog.LogInformation("Token response received, length " + (response ?? string.Empty).Length);
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }
            return response;
        }
    }
}
