// Stands in for Google's OAuth 2.0 and Admin SDK Directory servers on 127.0.0.1 (port GOOGLE_PORT, 8095 by default): the
// consent (GET /o/oauth2/v2/auth, granted at once: redirects back with a code and the state), the token exchange
// (POST /token), the Chrome OS devices of a customer in pages (GET /admin/directory/v1/customer/<id>/devices/chromeos)
// and the users (GET /admin/directory/v1/users). Answers are computed from a JSON data file of clients, devices and users.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace GoogleServer
{
    public static class Google
    {
        private static readonly Dictionary<string, string> _codes = new Dictionary<string, string>();
        private static readonly HashSet<string> _tokens = new HashSet<string>();

        public static void Main(string[] args)
        {
            string prefix = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("GOOGLE_PORT") ?? "8095") + "/";
            string dataFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "google.json");
            Start(prefix, dataFile);
            Console.WriteLine("Google stand-in on " + prefix + " with " + dataFile);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string prefix, string dataFile)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(state => Handle(context, dataFile));
                    }
                }
                catch (HttpListenerException)
                {
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Handle(HttpListenerContext context, string dataFile)
        {
            JObject answer;
            try
            {
                JObject data = JObject.Parse(File.ReadAllText(dataFile));
                string path = context.Request.Url.AbsolutePath.TrimEnd('/');
                NameValueCollection query = context.Request.QueryString;
                string token = (context.Request.Headers["Authorization"] ?? "").Replace("Bearer ", "");
                if (path == "/o/oauth2/v2/auth")
                {
                    if (!data["clients"].Any(c => (string)c["clientId"] == query["client_id"]))
                    {
                        throw new HttpException(401, "invalid_client");
                    }
                    string code = Guid.NewGuid().ToString("N");
                    lock (_codes)
                    {
                        _codes[code] = query["client_id"] + " " + query["redirect_uri"];
                    }
                    context.Response.Redirect(query["redirect_uri"] + "?code=" + code + "&state=" + Uri.EscapeDataString(query["state"] ?? ""));
                    context.Response.Close();
                    return;
                }
                if (path == "/token")
                {
                    answer = Token(data, HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd()));
                }
                else if (!_tokens.Contains(token))
                {
                    throw new HttpException(401, "Invalid Credentials");
                }
                else if (path.StartsWith("/admin/directory/v1/customer/") && path.EndsWith("/devices/chromeos"))
                {
                    string customer = path.Split('/')[5];
                    if (customer != "my_customer" && customer != (string)data["customerId"])
                    {
                        throw new HttpException(404, "Resource Not Found: " + customer);
                    }
                    answer = Page(data["devices"], query, (int)data["pageSize"], "chromeosdevices");
                }
                else if (path == "/admin/directory/v1/users")
                {
                    answer = Page(data["users"], query, (int)data["pageSize"], "users");
                }
                else
                {
                    throw new HttpException(404, "Not Found");
                }
            }
            catch (HttpException ex)
            {
                context.Response.StatusCode = ex.GetHttpCode();
                answer = new JObject { ["error"] = new JObject { ["code"] = ex.GetHttpCode(), ["message"] = ex.Message } };
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 400;
                answer = new JObject { ["error"] = new JObject { ["code"] = 400, ["message"] = ex.Message } };
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString());
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// The authorization code grant: a code given for the client and redirect address, once.
        /// </summary>
        private static JObject Token(JObject data, NameValueCollection form)
        {
            string grant;
            lock (_codes)
            {
                if (form["code"] == null || !_codes.TryGetValue(form["code"], out grant))
                {
                    grant = null;
                }
                _codes.Remove(form["code"] ?? "");
            }
            if (form["grant_type"] != "authorization_code" || grant != form["client_id"] + " " + form["redirect_uri"] ||
                !data["clients"].Any(c => (string)c["clientId"] == form["client_id"] && (string)c["clientSecret"] == form["client_secret"]))
            {
                throw new HttpException(400, "invalid_grant");
            }
            string token = Guid.NewGuid().ToString("N");
            lock (_tokens)
            {
                _tokens.Add(token);
            }
            // The access token stays valid for the life of the process because nothing removes it
            // from _tokens, although expires_in announces an hour. A refresh token is given on
            // every exchange, which Google does only when offline access is asked for.
            return new JObject { ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = 3600, ["refresh_token"] = Guid.NewGuid().ToString("N") };
        }

        /// <summary>
        /// One page of the items in the asked order (orderBy, sortOrder): maxResults at most, the next from pageToken.
        /// </summary>
        private static JObject Page(JToken items, NameValueCollection query, int pageSize, string name)
        {
            string orderBy = query["orderBy"] ?? "";
            List<JToken> ordered = items.OrderBy(i => (string)i[orderBy == "email" ? "primaryEmail" : orderBy], StringComparer.Ordinal).ToList();
            if (query["sortOrder"] == "DESCENDING")
            {
                ordered.Reverse();
            }
            // pageToken is the plain offset of the next item, where Google gives an opaque token,
            // and maxResults can only lower the page size from the data file. For example,
            // pageSize 100, maxResults 50 and pageToken 50 give items 51 to 100, plus
            // nextPageToken 100 when more items are left.
            int skip = int.Parse(query["pageToken"] ?? "0");
            int size = Math.Min(pageSize, int.Parse(query["maxResults"] ?? pageSize.ToString()));
            JObject page = new JObject { [name] = new JArray(ordered.Skip(skip).Take(size)) };
            if (skip + size < ordered.Count)
            {
                page["nextPageToken"] = (skip + size).ToString();
            }
            return page;
        }
    }
}
