/*
 * Drives the /connect MVC controllers through hand-built ASP.NET requests against a fresh test
 * server. Each test instance creates a working folder that holds a service logon file. It starts
 * an HTTP listener on a port the OS picks, serving the Google endpoints from google.json, and
 * makes the working folder the current directory. Dispose undoes each of these process-wide
 * settings in turn. Request<T> wraps a controller in a context whose ASP.NET session is shared by
 * every request of one test, so anything one request keeps in the session is seen by the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using System.Xml.Linq;
using Google.Apis.Auth.OAuth2.Responses;
using Newtonsoft.Json.Linq;
using ServiceCensusCore.Controllers;
using VNDBUtils;
using Xunit;

namespace Census.Tests
{
    /// <summary>
    /// The ServiceCensusCore controllers in requests of the /connect application: the service logon in the working folder,
    /// the Google stand-in on a free port.
    /// </summary>
    public class ConnectTests : IDisposable
    {
        /// <summary>
        /// Server folder from TestServer.Create; it holds CenSession.xml, the data stores the tests
        /// edit directly, and the Import folder the GSuite test reads back.
        /// </summary>
        private readonly string _server = TestServer.Create();
        private readonly string _work = Path.Combine(Path.GetTempPath(), "connect-" + Guid.NewGuid().ToString("N"));
        private readonly string _folder = Environment.CurrentDirectory;
        /// <summary>
        /// One session container for the whole test instance, handed to every request
        /// Request&lt;T&gt; builds.
        /// </summary>
        private readonly HttpSessionStateContainer _session = new HttpSessionStateContainer("test", new SessionStateItemCollection(),
            new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
        private readonly HttpListener _google;

        public ConnectTests()
        {
            Directory.CreateDirectory(Path.Combine(_work, "PelsaVik", "Service"));
            // The logon file sits under the working folder at PelsaVik/Service. The user and
            // session path are stored hex-encoded via Hex, in the rowset XML layout the rest of
            // the file's strings use.
            File.WriteAllText(Path.Combine(_work, "PelsaVik", "Service", "CenService.xml"), "<xml xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'><rs:data><z:row tUser='" +
                Hex("CenService") + "' tPsw='' tSessionInfo='" + Hex(Path.Combine(_server, "CenSession.xml")) + "'/></rs:data></xml>");
            // Binding to port 0 makes the OS assign an unused port. The number is read back and
            // the socket released so the HttpListener below can take that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            _google = GoogleServer.Google.Start("http://127.0.0.1:" + port + "/", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "google.json"));
            // Points GOOGLE_BASE_URL at the local listener, with no trailing slash, unlike the
            // prefix handed to Start.
            Environment.SetEnvironmentVariable("GOOGLE_BASE_URL", "http://127.0.0.1:" + port);
            // Gives the domain the application virtual path /connect, which is why every URL
            // asserted below begins with /connect.
            AppDomain.CurrentDomain.SetData(".appVPath", "/connect");
            // Set last, after the paths above have been built from absolute folders. The working
            // folder then acts as the current directory for the controllers.
            Environment.CurrentDirectory = _work;
        }

        public void Dispose()
        {
            // Restores the folder saved in _folder before the working folder is deleted, so the
            // process is not left inside a removed directory.
            Environment.CurrentDirectory = _folder;
            HttpContext.Current = null;
            AppDomain.CurrentDomain.SetData(".appVPath", null);
            Environment.SetEnvironmentVariable("GOOGLE_BASE_URL", null);
            _google.Close();
            Directory.Delete(_work, true);
        }

        private static string Hex(string text)
        {
            // Writes each character's code as at least two uppercase hex digits, e.g. "Ab" gives
            // "4162"; a character above 0xFF gives more than two digits.
            return string.Concat(text.Select(c => ((int)c).ToString("X2")));
        }

        /// <summary>
        /// The controller in a request of the page (under /connect) with that query, the test's ASP.NET session and user.
        /// </summary>
        private T Request<T>(T controller, string page, string query, IPrincipal user = null) where T : Controller
        {
            HttpContext context = new HttpContext(new SimpleWorkerRequest("/connect", _work, page, query, new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, _session);
            context.User = user;
            // Only the URL dispatcher gets this context as HttpContext.Current. For any other
            // controller it is cleared, so a context set by an earlier request in the same test
            // does not carry over.
            HttpContext.Current = controller is URLDispatcherController ? context : null;
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(context), new RouteData(), controller);
            return controller;
        }

        private static IPrincipal SignedIn(string name)
        {
            // An identity with authentication type "Cookies" counts as authenticated, carrying
            // only the name claim.
            return new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, name) }, "Cookies"));
        }

        [Fact]
        public void GetIdentityHandsKnownUsersToTheLogonPageAndRefusesOthers()
        {
            // A known user is sent to logon.asp with LogonType=4, the user name and ValidUser=1.
            // An unknown name gets ValidUser=0 and nothing else.
            Assert.Equal("/connect/logon.asp?LogonType=4&UserName=jsmith&ValidUser=1&",
                Request(new MSAuthController(), "MSAuth/GetIdentity", "", SignedIn("jsmith")).GetIdentity().Url);
            Assert.Equal("/connect/logon.asp?ValidUser=0&", Request(new MSAuthController(), "MSAuth/GetIdentity", "", SignedIn("nobody")).GetIdentity().Url);
        }

        [Fact]
        public void TokenCreatorAnswersTheGivenTokenOrANewOne()
        {
            Assert.Equal("abc", Request(new TokenCreatorController(), "TokenCreator", "t=abc").Index());
            // With no t in the query a token is generated: 1 to 22 letters or digits, and
            // different on the next call.
            string created = Request(new TokenCreatorController(), "TokenCreator", "").Index();
            Assert.Matches("^[A-Za-z0-9]{1,22}$", created);
            Assert.NotEqual(created, Request(new TokenCreatorController(), "TokenCreator", "").Index());
        }

        [Fact]
        public void URLDispatcherSendsAKnownTokenToItsViewSessionAndOthersToTheLogon()
        {
            // The page path is vz/<project>/<view>/<id>. For the known token abc, each view gets
            // its own VS number (Open tickets 1, All tickets 2), and spaces come back as %20.
            Assert.Equal("/connect/view.asp?VS=1&t=abc&View=Help%20Desk/Open%20tickets&nId=1",
                Request(new URLDispatcherController(), "vz/Help Desk/Open tickets/1", "t=abc").Index().Url);
            Assert.Equal("/connect/view.asp?VS=2&t=abc&View=Help%20Desk/All%20tickets&nId=3",
                Request(new URLDispatcherController(), "vz/Help Desk/All tickets/3", "t=abc").Index().Url);
            // An unknown token goes to logon.asp with UD=1, carrying the same view and id.
            Assert.Equal("/connect/logon.asp?UD=1&t=xyz&View=Help%20Desk/Open%20tickets&nId=1",
                Request(new URLDispatcherController(), "vz/Help Desk/Open tickets/1", "t=xyz").Index().Url);
            // Adds a view whose name holds '#'. The path gives it as %23, and the redirect
            // re-encodes it the same way.
            TestServer.DataStore(_server, "CenSystem", VNDataStore.DataStoreType.vnPrimaryData).ExecuteNonQuery("INSERT INTO [tblWebViews] ([nViewID], [nProjectID], [tViewName]) VALUES (3, 30, 'Tickets #1')");
            Assert.Equal("/connect/logon.asp?UD=1&t=xyz&View=Help%20Desk/Tickets%20%231&nId=1",
                Request(new URLDispatcherController(), "vz/Help Desk/Tickets %231/1", "t=xyz").Index().Url);
        }

        [Fact]
        public void ViewIconAnswersTheRecordsIcon()
        {
            FileContentResult icon = (FileContentResult)Request(new ViewIconController(), "15/ViewIcon/1", "").GetImage(15, 1);
            // The answer must start with 0x89 followed by "PNG" and be exactly 79 bytes; record 2
            // has no icon, giving a 404 result.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, icon.FileContents.Take(4));
            Assert.Equal(79, icon.FileContents.Length);
            Assert.IsType<HttpNotFoundResult>(Request(new ViewIconController(), "15/ViewIcon/2", "").GetImage(15, 2));
        }

        [Fact]
        public void ChromeOSDevicesOfGoogleAreWrittenAsTheImportFileAfterTheConsent()
        {
            // With no stored consent, the first call redirects to the listener's consent URL.
            ActionResult consent = Request(new GSuiteController(), "GSuite/ChomeOSDevicesToXML", "").ChomeOSDevicesToXML().Result;
            HttpWebRequest google = (HttpWebRequest)WebRequest.Create(((RedirectResult)consent).Url);
            // Redirects are not followed, so the Location header, the callback URL with code and
            // state in its query, can be read and handed to the controller directly.
            google.AllowAutoRedirect = false;
            string callback;
            using (WebResponse answer = google.GetResponse())
            {
                callback = answer.Headers["Location"];
            }
            System.Collections.Specialized.NameValueCollection query = HttpUtility.ParseQueryString(new Uri(callback).Query);
            // The callback controller gets the raw query and the parsed code and state, and
            // redirects back to the devices action.
            RedirectResult back = (RedirectResult)Request(new AuthCallbackController(), "AuthCallback/IndexAsync", new Uri(callback).Query.TrimStart('?'))
                .IndexAsync(new AuthorizationCodeResponseUrl { Code = query["code"], State = query["state"] }, CancellationToken.None).Result;
            Assert.EndsWith("/connect/GSuite/ChomeOSDevicesToXML", back.Url);

            // The same action called again after consent writes the import file and returns a
            // route redirect to IndexAsync.
            ActionResult done = Request(new GSuiteController(), "GSuite/ChomeOSDevicesToXML", "").ChomeOSDevicesToXML().Result;

            Assert.Equal("IndexAsync", ((RedirectToRouteResult)done).RouteValues["action"]);
            XNamespace z = "#RowsetSchema";
            XElement[] rows = XDocument.Load(Path.Combine(_server, "Import", "ExternalData", "ChromeOsDevices", "ChromeOSDevices.xml")).Descendants(z + "row").ToArray();
            JArray devices = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "google.json")))["devices"];
            // The file's rows must list exactly the serial numbers in google.json, ordered by
            // ordinal comparison.
            Assert.Equal(devices.Select(d => (string)d["serialNumber"]).OrderBy(s => s, StringComparer.Ordinal), rows.Select(r => (string)r.Attribute("SerialNumber")));
            // The first row's model, last sync, support end and auto-renew attributes are joined
            // with '|' and compared in one string.
            Assert.Equal("HP Chromebook 14 G6|2026-11-30 08:15:00|2027-06-01|0", string.Join("|", new[] { "Model", "LastSync", "SupportEndDate", "WillAutoRenew" }.Select(a => (string)rows[0].Attribute(a))));
        }

        [Fact]
        public void DisabledImportRuleSendsToNotEnabled()
        {
            // Disabling import rule 3 in CenConfig makes the same action redirect to
            // NotEnabled.htm before any consent step.
            TestServer.DataStore(_server, "CenConfig", VNDataStore.DataStoreType.vnPrimaryData).ExecuteNonQuery("UPDATE [tblDts] SET [Enabled] = 0 WHERE [nID] = 3");
            Assert.Equal("/connect/GSuite/NotEnabled.htm", ((RedirectResult)Request(new GSuiteController(), "GSuite/ChomeOSDevicesToXML", "").ChomeOSDevicesToXML().Result).Url);
        }
    }
}
