// Stand-in for Google.Apis.Admin.Directory.directory_v1 (the Admin SDK Directory API client, not served): the service,
// the Chrome OS device and user list requests and their data, on top of the served Google.Apis (its requests do the HTTP
// calls and the JSON). The API is on the server that the setting GOOGLE_BASE_URL (an environment variable) names, Google's
// own when it is not set.
using System;
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;

namespace Google.Apis.Admin.Directory.directory_v1
{
    public class DirectoryService : BaseClientService
    {
        public class Scope
        {
            public static string AdminDirectoryDeviceChromeos = "https://www.googleapis.com/auth/admin.directory.device.chromeos";
            public static string AdminDirectoryDeviceChromeosReadonly = "https://www.googleapis.com/auth/admin.directory.device.chromeos.readonly";
            public static string AdminDirectoryDeviceMobile = "https://www.googleapis.com/auth/admin.directory.device.mobile";
            public static string AdminDirectoryDeviceMobileAction = "https://www.googleapis.com/auth/admin.directory.device.mobile.action";
            public static string AdminDirectoryDeviceMobileReadonly = "https://www.googleapis.com/auth/admin.directory.device.mobile.readonly";
            public static string AdminDirectoryUserReadonly = "https://www.googleapis.com/auth/admin.directory.user.readonly";
        }

        public DirectoryService() : this(new Initializer())
        {
        }

        public DirectoryService(Initializer initializer) : base(initializer)
        {
            // Only these two resources are created; the library's service also exposes groups,
            // members, mobile devices, org units and further resources.
            Chromeosdevices = new ChromeosdevicesResource(this);
            Users = new UsersResource(this);
        }

        public ChromeosdevicesResource Chromeosdevices { get; private set; }

        public UsersResource Users { get; private set; }

        public override string Name => "admin";

        public override string BaseUri => BaseUriOverride ?? (Environment.GetEnvironmentVariable("GOOGLE_BASE_URL")?.TrimEnd('/') ?? "https://admin.googleapis.com") + "/";

        public override string BasePath => "";

        public override IList<string> Features => new string[0];

        public override string BatchUri => BaseUri + "batch";

        public override string BatchPath => "batch";
    }

    /// <summary>
    /// A GET request of the Directory API with the standard parameter "key".
    /// </summary>
    public abstract class DirectoryBaseServiceRequest<TResponse> : ClientServiceRequest<TResponse>
    {
        protected DirectoryBaseServiceRequest(IClientService service) : base(service)
        {
        }

        /// <summary>
        /// Key is the only standard parameter here; the library's base request also has fields,
        /// quotaUser, prettyPrint, alt and the other standard parameters.
        /// </summary>
        [RequestParameter("key", RequestParameterType.Query)]
        public virtual string Key { get; set; }

        public override string HttpMethod => "GET";

        protected void AddParameters(params string[] names)
        {
            foreach (string name in names)
            {
                RequestParameters.Add(name, new Parameter { Name = name, IsRequired = name == "customerId", ParameterType = name == "customerId" ? "path" : "query" });
            }
        }
    }

    public class ChromeosdevicesResource
    {
        private readonly IClientService _service;

        public ChromeosdevicesResource(IClientService service)
        {
            _service = service;
        }

        public virtual ListRequest List(string customerId)
        {
            return new ListRequest(_service, customerId);
        }

        public class ListRequest : DirectoryBaseServiceRequest<Data.ChromeOsDevices>
        {
            public ListRequest(IClientService service, string customerId) : base(service)
            {
                CustomerId = customerId;
                InitParameters();
            }

            /// <summary>
            /// These enums have one value each; the library's also list further orders such as
            /// lastSync and status, the BASIC projection and DESCENDING.
            /// </summary>
            public enum OrderByEnum
            {
                [StringValue("serialNumber")] SerialNumber
            }

            public enum ProjectionEnum
            {
                [StringValue("FULL")] FULL
            }

            public enum SortOrderEnum
            {
                [StringValue("ASCENDING")] ASCENDING
            }

            [RequestParameter("customerId", RequestParameterType.Path)]
            public virtual string CustomerId { get; private set; }

            [RequestParameter("maxResults", RequestParameterType.Query)]
            public virtual int? MaxResults { get; set; }

            [RequestParameter("orderBy", RequestParameterType.Query)]
            public virtual OrderByEnum? OrderBy { get; set; }

            [RequestParameter("pageToken", RequestParameterType.Query)]
            public virtual string PageToken { get; set; }

            [RequestParameter("projection", RequestParameterType.Query)]
            public virtual ProjectionEnum? Projection { get; set; }

            [RequestParameter("sortOrder", RequestParameterType.Query)]
            public virtual SortOrderEnum? SortOrder { get; set; }

            public override string MethodName => "list";

            public override string RestPath => "admin/directory/v1/customer/{customerId}/devices/chromeos";

            protected override void InitParameters()
            {
                base.InitParameters();
                AddParameters("key", "customerId", "maxResults", "orderBy", "pageToken", "projection", "sortOrder");
            }
        }
    }

    public class UsersResource
    {
        private readonly IClientService _service;

        public UsersResource(IClientService service)
        {
            _service = service;
        }

        public virtual ListRequest List()
        {
            return new ListRequest(_service);
        }

        /// <summary>
        /// Unlike the library's request, this one has no domain, query, sortOrder or viewType
        /// parameters, and its enums below hold only email and full.
        /// </summary>
        public class ListRequest : DirectoryBaseServiceRequest<Data.Users>
        {
            public ListRequest(IClientService service) : base(service)
            {
                InitParameters();
            }

            public enum OrderByEnum
            {
                [StringValue("email")] Email
            }

            public enum ProjectionEnum
            {
                [StringValue("full")] Full
            }

            [RequestParameter("customer", RequestParameterType.Query)]
            public virtual string Customer { get; set; }

            [RequestParameter("maxResults", RequestParameterType.Query)]
            public virtual int? MaxResults { get; set; }

            [RequestParameter("orderBy", RequestParameterType.Query)]
            public virtual OrderByEnum? OrderBy { get; set; }

            [RequestParameter("pageToken", RequestParameterType.Query)]
            public virtual string PageToken { get; set; }

            [RequestParameter("projection", RequestParameterType.Query)]
            public virtual ProjectionEnum? Projection { get; set; }

            public override string MethodName => "list";

            public override string RestPath => "admin/directory/v1/users";

            protected override void InitParameters()
            {
                base.InitParameters();
                AddParameters("key", "customer", "maxResults", "orderBy", "pageToken", "projection");
            }
        }
    }
}
