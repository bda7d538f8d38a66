// Stand-in for the data classes of Google.Apis.Admin.Directory.directory_v1 (see DirectoryService.cs): the JSON of the
// Directory API's Chrome OS devices and users.
using System;
using System.Collections.Generic;
using System.Globalization;
using Google.Apis.Requests;
using Newtonsoft.Json;

namespace Google.Apis.Admin.Directory.directory_v1.Data
{
    public class ChromeOsDevices : IDirectResponseSchema
    {
        [JsonProperty("chromeosdevices")]
        public virtual IList<ChromeOsDevice> Chromeosdevices { get; set; }

        [JsonProperty("nextPageToken")]
        public virtual string NextPageToken { get; set; }

        public virtual string ETag { get; set; }
    }

    /// <summary>
    /// Maps only some of the library's ChromeOsDevice fields; the real class also has recentUsers,
    /// activeTimeRanges, cpuStatusReports and many others.
    /// </summary>
    public class ChromeOsDevice : IDirectResponseSchema
    {
        [JsonProperty("annotatedAssetId")] public virtual string AnnotatedAssetId { get; set; }
        [JsonProperty("annotatedLocation")] public virtual string AnnotatedLocation { get; set; }
        [JsonProperty("annotatedUser")] public virtual string AnnotatedUser { get; set; }
        [JsonProperty("bootMode")] public virtual string BootMode { get; set; }
        [JsonProperty("deviceId")] public virtual string DeviceId { get; set; }
        [JsonProperty("etag")] public virtual string ETag { get; set; }
        [JsonProperty("ethernetMacAddress")] public virtual string EthernetMacAddress { get; set; }
        [JsonProperty("firmwareVersion")] public virtual string FirmwareVersion { get; set; }
        [JsonProperty("kind")] public virtual string Kind { get; set; }
        [JsonProperty("lastEnrollmentTime")] public virtual string LastEnrollmentTimeRaw { get; set; }
        [JsonProperty("lastSync")] public virtual string LastSyncRaw { get; set; }
        [JsonProperty("macAddress")] public virtual string MacAddress { get; set; }
        [JsonProperty("meid")] public virtual string Meid { get; set; }
        [JsonProperty("model")] public virtual string Model { get; set; }
        [JsonProperty("notes")] public virtual string Notes { get; set; }
        [JsonProperty("orderNumber")] public virtual string OrderNumber { get; set; }
        [JsonProperty("orgUnitPath")] public virtual string OrgUnitPath { get; set; }
        [JsonProperty("osVersion")] public virtual string OsVersion { get; set; }
        [JsonProperty("platformVersion")] public virtual string PlatformVersion { get; set; }
        [JsonProperty("serialNumber")] public virtual string SerialNumber { get; set; }
        [JsonProperty("status")] public virtual string Status { get; set; }
        [JsonProperty("supportEndDate")] public virtual string SupportEndDateRaw { get; set; }
        [JsonProperty("willAutoRenew")] public virtual bool? WillAutoRenew { get; set; }

        [JsonIgnore]
        public virtual DateTime? LastEnrollmentTime
        {
            get { return Parse(LastEnrollmentTimeRaw); }
            set { LastEnrollmentTimeRaw = Format(value); }
        }

        [JsonIgnore]
        public virtual DateTime? LastSync
        {
            get { return Parse(LastSyncRaw); }
            set { LastSyncRaw = Format(value); }
        }

        [JsonIgnore]
        public virtual DateTime? SupportEndDate
        {
            get { return Parse(SupportEndDateRaw); }
            set { SupportEndDateRaw = Format(value); }
        }

        private static DateTime? Parse(string raw)
        {
            return raw == null ? (DateTime?)null : DateTime.Parse(raw, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }

        private static string Format(DateTime? value)
        {
            return value?.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// MobileDevice here carries only an ETag, unlike the library's class, which maps the device
    /// fields of the API's JSON.
    /// </summary>
    public class MobileDevice : IDirectResponseSchema
    {
        public virtual string ETag { get; set; }
    }

    public class Users : IDirectResponseSchema
    {
        [JsonProperty("users")]
        public virtual IList<User> UsersValue { get; set; }

        [JsonProperty("nextPageToken")]
        public virtual string NextPageToken { get; set; }

        public virtual string ETag { get; set; }
    }

    /// <summary>
    /// Only primaryEmail and the ETag are mapped in this stub; the library's User also has the
    /// user's name, ID, org unit path and many other fields.
    /// </summary>
    public class User : IDirectResponseSchema
    {
        [JsonProperty("primaryEmail")]
        public virtual string PrimaryEmail { get; set; }

        public virtual string ETag { get; set; }
    }
}
