// Stand-in for the Microsoft Graph client library v4 (Microsoft.Graph with Microsoft.Graph.Core; the served 4.54.0 needs a
// Core 2.x that is not served): the request builders the user import calls, each doing a real HTTP GET with a JSON
// answer. The Graph base URL is the GRAPH_BASE_URL environment variable (https://graph.microsoft.com/v1.0 when unset).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.Graph
{
    public interface IAuthenticationProvider
    {
        Task AuthenticateRequestAsync(HttpRequestMessage request);
    }

    public interface IHttpProvider
    {
    }

    public class GraphServiceClient
    {
        private static readonly HttpClient _http = new HttpClient();
        private readonly IAuthenticationProvider _authenticationProvider;

        /// <summary>
        /// httpProvider is ignored, and every client sends through one shared HttpClient, whereas
        /// the library sends through the provider it is given.
        /// </summary>
        public GraphServiceClient(IAuthenticationProvider authenticationProvider, IHttpProvider httpProvider = null)
        {
            _authenticationProvider = authenticationProvider;
            BaseUrl = Environment.GetEnvironmentVariable("GRAPH_BASE_URL") ?? "https://graph.microsoft.com/v1.0";
        }

        public string BaseUrl { get; set; }

        public GraphServiceGroupsCollectionRequestBuilder Groups
        {
            get { return new GraphServiceGroupsCollectionRequestBuilder(BaseUrl.TrimEnd('/') + "/groups", this); }
        }

        public GraphServiceUsersCollectionRequestBuilder Users
        {
            get { return new GraphServiceUsersCollectionRequestBuilder(BaseUrl.TrimEnd('/') + "/users", this); }
        }

        internal async Task<JObject> GetAsync(string url)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
            await _authenticationProvider.AuthenticateRequestAsync(request);
            using (HttpResponseMessage response = await _http.SendAsync(request))
            {
                string body = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    // Graph errors surface as HttpRequestException carrying the status and body in
                    // its message, where the library throws ServiceException.
                    throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase + ": " + body);
                }
                return JObject.Parse(body);
            }
        }

        internal static DirectoryObject ToDirectoryObject(JToken json)
        {
            switch ((string)json["@odata.type"])
            {
                case "#microsoft.graph.user":
                    return json.ToObject<User>();
                case "#microsoft.graph.group":
                    return json.ToObject<Group>();
                default:
                    return json.ToObject<DirectoryObject>();
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////

    #region Entities

    public class DirectoryObject
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonExtensionData]
        public IDictionary<string, object> AdditionalData { get; set; }
    }

    /// <summary>
    /// Only Id and DisplayName are typed. Every other returned property lands in AdditionalData,
    /// where the library's User has typed properties such as Mail.
    /// </summary>
    public class User : DirectoryObject
    {
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// No property beyond Id is typed, so displayName and the rest land in AdditionalData, unlike
    /// the library's Group, which has DisplayName.
    /// </summary>
    public class Group : DirectoryObject
    {
    }

    #endregion

    ////////////////////////////////////////////////////////////////////////////////////////////////

    #region Requests

    public class BaseRequestBuilder
    {
        internal readonly string Url;
        internal readonly GraphServiceClient Client;

        internal BaseRequestBuilder(string url, GraphServiceClient client)
        {
            Url = url;
            Client = client;
        }
    }

    public class BaseRequest
    {
        internal readonly GraphServiceClient Client;
        private readonly string _url;
        private readonly List<string> _query = new List<string>();

        internal BaseRequest(string url, GraphServiceClient client)
        {
            _url = url;
            Client = client;
        }

        internal void AddQuery(string name, string value)
        {
            _query.Add(name + "=" + Uri.EscapeDataString(value));
        }

        internal Task<JObject> SendAsync()
        {
            return Client.GetAsync(_url + (_query.Count == 0 ? "" : (_url.Contains("?") ? "&" : "?") + string.Join("&", _query)));
        }
    }

    public class GraphServiceGroupsCollectionRequestBuilder : BaseRequestBuilder
    {
        internal GraphServiceGroupsCollectionRequestBuilder(string url, GraphServiceClient client) : base(url, client)
        {
        }

        public GroupRequestBuilder this[string id]
        {
            get { return new GroupRequestBuilder(Url + "/" + Uri.EscapeDataString(id), Client); }
        }

        public GraphServiceGroupsCollectionRequest Request()
        {
            return new GraphServiceGroupsCollectionRequest(Url, Client);
        }
    }

    public class GraphServiceGroupsCollectionRequest : BaseRequest
    {
        internal GraphServiceGroupsCollectionRequest(string url, GraphServiceClient client) : base(url, client)
        {
        }

        public GraphServiceGroupsCollectionRequest Filter(string value)
        {
            AddQuery("$filter", value);
            return this;
        }

        public async Task<IGraphServiceGroupsCollectionPage> GetAsync()
        {
            JObject answer = await SendAsync();
            GraphServiceGroupsCollectionPage page = new GraphServiceGroupsCollectionPage();
            // Any @odata.nextLink in the answer is dropped, so a group search yields one page
            // only, while the library's page offers NextPageRequest for the rest.
            page.AddRange(answer["value"].Select(g => g.ToObject<Group>()));
            return page;
        }
    }

    public class GroupRequestBuilder : BaseRequestBuilder
    {
        internal GroupRequestBuilder(string url, GraphServiceClient client) : base(url, client)
        {
        }

        public GroupMembersCollectionWithReferencesRequestBuilder Members
        {
            get { return new GroupMembersCollectionWithReferencesRequestBuilder(Url + "/members", Client); }
        }
    }

    public class GroupMembersCollectionWithReferencesRequestBuilder : BaseRequestBuilder
    {
        internal GroupMembersCollectionWithReferencesRequestBuilder(string url, GraphServiceClient client) : base(url, client)
        {
        }

        public GroupMembersCollectionWithReferencesRequest Request()
        {
            return new GroupMembersCollectionWithReferencesRequest(Url, Client);
        }
    }

    public class GroupMembersCollectionWithReferencesRequest : BaseRequest
    {
        internal GroupMembersCollectionWithReferencesRequest(string url, GraphServiceClient client) : base(url, client)
        {
        }

        public GroupMembersCollectionWithReferencesRequest Select(string value)
        {
            AddQuery("$select", value);
            return this;
        }

        public async Task<IGroupMembersCollectionWithReferencesPage> GetAsync()
        {
            JObject answer = await SendAsync();
            GroupMembersCollectionWithReferencesPage page = new GroupMembersCollectionWithReferencesPage();
            page.AddRange(answer["value"].Select(GraphServiceClient.ToDirectoryObject));
            string nextLink = (string)answer["@odata.nextLink"];
            if (nextLink != null)
            {
                page.NextPageRequest = new GroupMembersCollectionWithReferencesRequest(nextLink, Client);
            }
            return page;
        }
    }

    public class GraphServiceUsersCollectionRequestBuilder : BaseRequestBuilder
    {
        internal GraphServiceUsersCollectionRequestBuilder(string url, GraphServiceClient client) : base(url, client)
        {
        }

        public UserRequestBuilder this[string id]
        {
            get { return new UserRequestBuilder(Url + "/" + Uri.EscapeDataString(id), Client); }
        }
    }

    public class UserRequestBuilder : BaseRequestBuilder
    {
        internal UserRequestBuilder(string url, GraphServiceClient client) : base(url, client)
        {
        }

        public DirectoryObjectWithReferenceRequestBuilder Manager
        {
            get { return new DirectoryObjectWithReferenceRequestBuilder(Url + "/manager", Client); }
        }
    }

    public class DirectoryObjectWithReferenceRequestBuilder : BaseRequestBuilder
    {
        internal DirectoryObjectWithReferenceRequestBuilder(string url, GraphServiceClient client) : base(url, client)
        {
        }

        public DirectoryObjectWithReferenceRequest Request()
        {
            return new DirectoryObjectWithReferenceRequest(Url, Client);
        }
    }

    public class DirectoryObjectWithReferenceRequest : BaseRequest
    {
        internal DirectoryObjectWithReferenceRequest(string url, GraphServiceClient client) : base(url, client)
        {
        }

        public async Task<DirectoryObject> GetAsync()
        {
            return GraphServiceClient.ToDirectoryObject(await SendAsync());
        }
    }

    #endregion

    ////////////////////////////////////////////////////////////////////////////////////////////////

    #region Pages

    public interface IGraphServiceGroupsCollectionPage : IList<Group>
    {
    }

    public class GraphServiceGroupsCollectionPage : List<Group>, IGraphServiceGroupsCollectionPage
    {
    }

    public interface IGroupMembersCollectionWithReferencesPage : IList<DirectoryObject>
    {
        GroupMembersCollectionWithReferencesRequest NextPageRequest { get; }
    }

    public class GroupMembersCollectionWithReferencesPage : List<DirectoryObject>, IGroupMembersCollectionWithReferencesPage
    {
        public GroupMembersCollectionWithReferencesRequest NextPageRequest { get; internal set; }
    }

    #endregion
}
