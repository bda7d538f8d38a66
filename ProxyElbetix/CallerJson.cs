/*
 * Four ways of POSTing to ServiceResource.TokenURL. GetPOSTResponse sends the credentials as JSON
 * and reports success. The others send an empty body through WebRequest, WebClient or RestSharp
 * and return the raw response.
 */
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using ProxyElbetix;
using RestSharp;

namespace CallerElbetixService
{
    public class CallerJson
    {
        public bool GetPOSTResponse(ref string resultDescription, string user, string password)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ServiceResource.TokenURL);
            request.Method = "POST";
            request.ContentType = "application/json";
            // The body is {"usuario": user, "password": password}, UTF-8 encoded.
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { usuario = user, password = password }));
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // For non-success status codes HttpWebRequest throws. The response inside the
                // exception is used, so resultDescription gets the error body. Failures without a
                // response, such as network errors, still throw.
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                resultDescription = reader.ReadToEnd();
                // True only for status 200. Any other status returns false with the body as the
                // description.
                return response.StatusCode == HttpStatusCode.OK;
            }
        }

        public string GetResponseByFactory()
        {
            WebRequest request = WebRequest.Create(ServiceResource.TokenURL);
            request.Method = "POST";
            // Content length 0 marks an empty POST body.
            request.ContentLength = 0;
            // Error statuses throw WebException here.
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        public string GetResponseByWebClient()
        {
            using (WebClient client = new WebClient())
            {
                // UploadString sends a POST by default, here with an empty body.
                return client.UploadString(ServiceResource.TokenURL, string.Empty);
            }
        }

        public IRestResponse GetResponseRESTSharp()
        {
            // RestSharp's Execute returns errors inside the response and does not throw.
            return new RestClient(ServiceResource.TokenURL).Execute(new RestRequest(Method.POST));
        }
    }
}
