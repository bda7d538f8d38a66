// Stands in for Microsoft Graph and the Azure AD token endpoint on 127.0.0.1 (port GRAPH_PORT, 8096 by default): the
// client-credentials token (POST /<tenant>/oauth2/token), groups by display name (GET /v1.0/groups?$filter=displayName eq
// '...'), a group's members in pages with $select (GET /v1.0/groups/<id>/members) and a user's manager
// (GET /v1.0/users/<id>/manager). Answers are computed from a JSON data file of applications, groups and users.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace GraphServer
{
    public static class Graph
    {
        private static readonly HashSet<string> _tokens = new HashSet<string>();

        public static void Main(string[] args)
        {
            string prefix = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("GRAPH_PORT") ?? "8096") + "/";
            string dataFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "graph.json");
            Start(prefix, dataFile);
            Console.WriteLine("Microsoft Graph stand-in on " + prefix + " with " + dataFile);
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
            int status = 200;
            JToken answer;
            try
            {
                JObject data = JObject.Parse(File.ReadAllText(dataFile));
                string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                string token = (context.Request.Headers["Authorization"] ?? "").Replace("Bearer ", "");
                if (path.Length == 3 && path[1] == "oauth2" && path[2] == "token")
                {
                    answer = Token(data, path[0], HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd()));
                }
                else if (!_tokens.Contains(token))
                {
                    answer = Error("InvalidAuthenticationToken", "Access token is empty or not valid.");
                }
                else
                {
                    answer = Answer(data, path.Skip(1).ToArray(), context.Request.QueryString, context.Request.Url);
                }
            }
            catch (Exception ex)
            {
                answer = Error("BadRequest", ex.Message);
            }
            if (answer["error"] != null)
            {
                status = (string)answer["error"]["code"] == "Request_ResourceNotFound" ? 404 : (string)answer["error"]["code"] == "BadRequest" ? 400 : 401;
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static JObject Error(string code, string message)
        {
            return new JObject { ["error"] = new JObject { ["code"] = code, ["message"] = message } };
        }

        private static JToken Token(JObject data, string tenant, System.Collections.Specialized.NameValueCollection form)
        {
            if (form["grant_type"] != "client_credentials" || !data["applications"].Any(a =>
                (string)a["tenantId"] == tenant && (string)a["clientId"] == form["client_id"] && (string)a["clientSecret"] == form["client_secret"]))
            {
                return Error("invalid_client", "The client credentials are not valid for tenant " + tenant + ".");
            }
            string token = Guid.NewGuid().ToString("N");
            lock (_tokens)
            {
                // Tokens stay valid for the life of the process. expires_in is only announced and
                // is never enforced.
                _tokens.Add(token);
            }
            return new JObject { ["token_type"] = "Bearer", ["expires_in"] = 3600, ["resource"] = form["resource"], ["access_token"] = token };
        }

        private static JToken Answer(JObject data, string[] path, System.Collections.Specialized.NameValueCollection query, Uri url)
        {
            if (path.Length == 1 && path[0] == "groups")
            {
                // Only a filter of the form displayName eq '...' is understood. Any other $filter
                // is ignored and every group is returned, where Graph would apply the filter or
                // reject it.
                Match filter = Regex.Match(query["$filter"] ?? "", @"^displayName eq '(.*)'$");
                IEnumerable<JToken> groups = data["groups"].Where(g => !filter.Success || (string)g["displayName"] == filter.Groups[1].Value.Replace("''", "'"));
                return new JObject { ["value"] = new JArray(groups.Select(g => new JObject { ["@odata.type"] = "#microsoft.graph.group", ["id"] = g["id"], ["displayName"] = g["displayName"] })) };
            }
            JToken entity = data[path[0]]?.FirstOrDefault(e => (string)e["id"] == path[1]);
            if (entity == null)
            {
                return Error("Request_ResourceNotFound", "Resource '" + path[1] + "' does not exist.");
            }
            if (path[0] == "groups" && path[2] == "members")
            {
                string[] select = (query["$select"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // $skiptoken is the plain offset and the page size comes from the data file. $top
                // is not read, unlike Graph, which honours $top and gives an opaque skip token.
                int skip = int.Parse(query["$skiptoken"] ?? "0");
                int size = (int)data["pageSize"];
                List<JToken> members = entity["members"].Select(id => data["users"].First(u => (string)u["id"] == (string)id)).ToList();
                JObject page = new JObject { ["value"] = new JArray(members.Skip(skip).Take(size).Select(u => User(u, select))) };
                if (skip + size < members.Count)
                {
                    page["@odata.nextLink"] = url.GetLeftPart(UriPartial.Path) + "?$select=" + Uri.EscapeDataString(string.Join(",", select)) + "&$skiptoken=" + (skip + size);
                }
                return page;
            }
            JToken manager = data["users"].FirstOrDefault(u => (string)u["id"] == (string)entity["manager"]);
            return manager == null ? Error("Request_ResourceNotFound", "Resource 'manager' does not exist or one of its queried reference-property objects are not present.") : User(manager, new string[0]);
        }

        private static JObject User(JToken user, string[] select)
        {
            JObject answer = new JObject { ["@odata.type"] = "#microsoft.graph.user" };
            foreach (string name in select.Length == 0 ? ((JObject)user).Properties().Select(p => p.Name).Where(n => n != "manager") : select)
            {
                answer[name] = name == "manager" ? null : user[name];
            }
            return answer;
        }
    }
}
