/*
 * Gets a conversion rate by POSTing a fixed SOAP envelope that calls getUDIsConvRate with no
 * arguments.
 */
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace VNWebSvcCustom
{
    public class ElbetixBank
    {
        public double GetUDIsConvRate(string url)
        {
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                string response = client.UploadString(url, "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body><getUDIsConvRate/></soapenv:Body></soapenv:Envelope>");
                // Reads the first element named "return" with no namespace and parses it with the
                // invariant culture. If there is no such element, First throws.
                return double.Parse(XDocument.Parse(response).Descendants("return").First().Value, CultureInfo.InvariantCulture);
            }
        }
    }
}
