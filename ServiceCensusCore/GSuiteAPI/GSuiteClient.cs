/*
 * Reads Chrome OS devices and users for one customer from the Google Admin Directory API and
 * writes the devices to an XML import file. The constructor keeps the customer ID, API key and
 * directory service, and fixes the import folder under the server installation folder.
 * GetChromeOsDevices and GetUsers follow next-page tokens until the last page and gather every
 * page into one list; with no directory service, both return null. When Simulation is set,
 * GetChromeOsDevices returns six built-in sample devices instead of calling the API. ImportDevices
 * passes that device list through a GoogleDataConverter and the record importer's Converter into
 * the XML file.
 */
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using MqCenCore;
using MqUtilsNET;
using RecordImporter;
using ServiceCensusCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace GSuiteAPI
{
    public class GSuiteClient
    {
        private String[] Scopes = { DirectoryService.Scope.AdminDirectoryUserReadonly
                                            , DirectoryService.Scope.AdminDirectoryDeviceMobile
                                            , DirectoryService.Scope.AdminDirectoryDeviceMobileAction
                                            , DirectoryService.Scope.AdminDirectoryDeviceMobileReadonly
                                            , DirectoryService.Scope.AdminDirectoryDeviceChromeosReadonly
                                            , DirectoryService.Scope.AdminDirectoryDeviceChromeos};

        /// <summary>
        /// This path is relative to the server installation folder; the constructor combines the
        /// two into _importFilePath.
        /// </summary>
        private const string IMPORT_FOLDER_CHROMEBOOKS = @"Import\ExternalData\ChromeOsDevices";

        /// <summary>
        /// ImportDevices writes this file name inside _importFilePath.
        /// </summary>
        private const string CHROMEBOOK_IMPORT_FILE = "ChromeOSDevices.xml";

        const string ApplicationName = "VIZOR";
        /// <summary>
        /// This may be null, in which case GetChromeOsDevices and GetUsers return null without
        /// calling the API. GetMobileDevices(DirectoryService) replaces it.
        /// </summary>
        private DirectoryService _directoryService;
        private string _customerID;
        /// <summary>
        /// This API key is set on each list request.
        /// </summary>
        private string _key;

        private string _importFilePath;

        /// <summary>
        /// When true, GetChromeOsDevices returns sample data without checking _directoryService;
        /// GetUsers ignores this flag.
        /// </summary>
        public bool Simulation = false;

        /// <summary>
        /// The constructor only stores its arguments and resolves the import path; no API call is
        /// made until a list or import method runs.
        /// </summary>
        public GSuiteClient(string customerID, string key, DirectoryService directoryService)
        {
            MqEventLog.LogInformation("GSuiteClient.GSuiteClient, Creating for customer ID:" + customerID);

            _customerID = customerID;
            _key = key;
            _directoryService = directoryService;

            // The path is computed once at construction and reused by every ImportDevices call.
            _importFilePath = Path.Combine(VIZORInstallation.ServerFolder(), IMPORT_FOLDER_CHROMEBOOKS);

        }


        /// <summary>
        /// Gets a list of mobile devices attached to the customer
        /// </summary>
        /// <returns> An IList of mobile plattform type.</returns>
        public async Task<IList<Google.Apis.Admin.Directory.directory_v1.Data.MobileDevice>> GetMobileDevices()
        {
            return null;
        }

        /// <summary>
        /// Swaps the directory service for this call and for every later call on the client, then
        /// delegates to the parameterless overload.
        /// </summary>
        public async Task<IList<Google.Apis.Admin.Directory.directory_v1.Data.MobileDevice>> GetMobileDevices(DirectoryService service)
        {
            _directoryService = service;
            return await GetMobileDevices();
        }

        /// <summary>
        /// Gets a list of Chrome OS devices attached to the customer.
        /// </summary>
        /// <returns> An IList of Chrome OS devices.</returns>
        public IList<Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice> GetChromeOsDevices()
        {
            // The list stays null when no directory service is set or the first page comes back
            // null, so callers must handle a null list as well as an empty one.
            List<Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice> allDevices = null;

            try
            {
                // Enable execution without a client
                if (Simulation)
                {
                    // Returning early here means the total-count log line below is not written for
                    // sample data.
                    return GetChromeOsDevices_Sim();
                }

                if (_directoryService != null)
                {
                    MqEventLog.LogInformation("GSuiteClient.GetChromeOsDevices, Getting list for customer ID:" + _customerID);

                    // The customer ID is passed when the request is created; the paging, order,
                    // projection and key settings below stay on this request object for every
                    // page.
                    var request = _directoryService.Chromeosdevices.List(_customerID);
                    // Each page holds 50 devices. For example, 120 devices arrive as pages of 50,
                    // 50 and 20, with the last page lacking a next-page token. The loop below then
                    // runs three times and ends with page at 3 and devicesReceived at 120.
                    request.MaxResults = 50;  // 50 we can get multiple pages
                    request.OrderBy = ChromeosdevicesResource.ListRequest.OrderByEnum.SerialNumber;
                    request.Projection = ChromeosdevicesResource.ListRequest.ProjectionEnum.FULL; // "BASIC", "FULL"
                    request.SortOrder = ChromeosdevicesResource.ListRequest.SortOrderEnum.ASCENDING; // "ASCENDING", "DESCENDING"
                    request.Key = _key;
                    // Execute is synchronous, so the calling thread waits for each page in turn.
                    var result = request.Execute();

                    // Counts pages for the log only; it starts at 1 because the first page has
                    // already been fetched.
                    int page = 1;

                    // A null first result skips the loop and leaves allDevices null.
                    if (result != null)
                    {
                        int devicesReceived = 0;
                        // The list is created only once a first page exists, which separates the
                        // null result from an empty list.
                        allDevices = new List<Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice>();

                        //To get all the devices, we need to process each page.

                        while (result != null)
                        {
                            // Each page's devices are appended in the order the pages arrive.
                            allDevices.AddRange(result.Chromeosdevices);

                            // This running total feeds only the progress log; the logged final
                            // count comes from allDevices.
                            devicesReceived += result.Chromeosdevices.Count;

                            MqEventLog.LogInformation("GSuiteClient.GetChromeOsDevices, Getting "
                                                    + result.Chromeosdevices.Count
                                                    + " in one query page " + page + ". from a running total of " + devicesReceived + " devices, "
                                                    + "for customer ID:" + _customerID);

                            // The same request object is reused with the new page token, so
                            // customer, page size, order, projection and key carry over to each
                            // page.
                            if (!string.IsNullOrEmpty(result.NextPageToken))
                            {
                                // Get the next group of items.
                                request.PageToken = result.NextPageToken;
                                // A null result here also ends the loop.
                                result = request.Execute();
                                page++;
                            }
                            else
                            {
                                // Exit - this is the last page of the query.
                                result = null;
                            }
                        } // END while loop over pages
                    } // END result has the array of chrome books
                } // END if Directory Service created
                // Logs 0 when no list was built.
                MqEventLog.LogInformation("GSuiteClient.GetChromeOsDevices, Got list for customer ID:" 
                                        + _customerID + ", total items: " + (allDevices != null ? allDevices.Count : 0));
            } // END try
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                // The bare throw rethrows after logging and keeps the original stack trace.
                throw;
            }
            return allDevices;
        } // END GetChromeOsDevices

        /// <summary>
        /// Builds six fixed sample devices in memory. Every field is set by hand, and each raw
        /// timestamp string is paired with a separately parsed DateTime.
        /// </summary>
        private List<Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice> GetChromeOsDevices_Sim()
        {

            // Make a sample of chromebook data

            List<Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice> allDevices = new List<Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice>();

            // Devices are built and added one after another, so the list order matches creation
            // order, starting with device 1.
            Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice chromeOsDevice1 = new Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice();
            chromeOsDevice1.AnnotatedAssetId = "3455";
            chromeOsDevice1.AnnotatedLocation = @"USA \ New York \ West Campus";
            chromeOsDevice1.AnnotatedUser = "tuser@yourcompany";
            chromeOsDevice1.BootMode = "Verified";
            chromeOsDevice1.DeviceId = "c36848d6-da85-4f56-9d77-272a11b57eed";
            chromeOsDevice1.ETag = "&quot;6SvioVgzHpCuKx0aOweB485P0Qg/ESG3lNMTqt2Y9nc3GsQAQ34q8SU&quot;";
            chromeOsDevice1.EthernetMacAddress = "";
            chromeOsDevice1.FirmwareVersion = "Google_Nautilus.10431.94.0";
            chromeOsDevice1.Kind = "admin#directory#chromeosdevice";
            chromeOsDevice1.LastEnrollmentTimeRaw = "2019-08-27T19:28:35.599Z";
            // DateTime.Parse reads these month-first strings with the current culture's rules, so
            // this method assumes a culture that puts the month first.
            chromeOsDevice1.LastEnrollmentTime = DateTime.Parse("8/27/2019");
            chromeOsDevice1.LastSyncRaw = "2019-10-03T13:03:47.183Z";
            chromeOsDevice1.LastSync = DateTime.Parse("10/3/2019");
            chromeOsDevice1.MacAddress = "d8f2ca758596";
            chromeOsDevice1.Meid = "";
            chromeOsDevice1.Model = "Samsung Chromebook Plus (V2)";
            chromeOsDevice1.Notes = "notes 1, many notes";
            chromeOsDevice1.OrderNumber = "";
            chromeOsDevice1.OrgUnitPath = "/Staff/School1/School1 Staff";
            chromeOsDevice1.OsVersion = "76.0.3809.136";
            chromeOsDevice1.PlatformVersion = "12239.92.1 (Official Build) stable-channel nautilus";
            chromeOsDevice1.SerialNumber = "0WQF91BM500339D";
            chromeOsDevice1.Status = "ACTIVE";
            chromeOsDevice1.SupportEndDateRaw = "02/02/2021";
            // The support end date is parsed from the same string stored in SupportEndDateRaw.
            chromeOsDevice1.SupportEndDate = DateTime.Parse("02/02/2021");
            chromeOsDevice1.WillAutoRenew =  true;

            allDevices.Add(chromeOsDevice1);

            Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice chromeOsDevice2 = new Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice();
            chromeOsDevice2.AnnotatedAssetId = "3457";
            chromeOsDevice2.AnnotatedLocation = @"USA \ New York \ Chelsea Office";
            chromeOsDevice2.AnnotatedUser = "Terry User";
            chromeOsDevice2.BootMode = "Verified";
            chromeOsDevice2.DeviceId = "50814bd2-407d-4eb3-aa29-8fa65b0ffbbb";
            chromeOsDevice2.ETag = "&quot;6SvioVgzHpCuKx0aOweB485P0Qg/sOGWnAIjnOUrAEY63BV_PaaO2_Y&quot;";
            chromeOsDevice2.EthernetMacAddress = "";
            chromeOsDevice2.FirmwareVersion = "Google_Nautilus.10431.94.0";
            chromeOsDevice2.Kind = "admin#directory#chromeosdevice";
            chromeOsDevice2.LastEnrollmentTimeRaw = "2019-08-27T19:28:35.599Z";
            chromeOsDevice2.LastEnrollmentTime = DateTime.Parse("8/27/2019");
            chromeOsDevice2.LastSyncRaw = "2019-10-03T13:03:47.183Z";
            chromeOsDevice2.LastSync = DateTime.Parse("10/3/2019");
            chromeOsDevice2.MacAddress = "d8f2ca768004";
            chromeOsDevice2.Meid = "";
            chromeOsDevice2.Model = "Samsung Chromebook Plus (V2)";
            chromeOsDevice2.Notes = "notes 2, many notes";
            chromeOsDevice2.OrderNumber = "";
            chromeOsDevice2.OrgUnitPath = "/Staff/School1/School1 Staff";
            chromeOsDevice2.OsVersion = "76.0.3809.136";
            chromeOsDevice2.PlatformVersion = "12239.92.1 (Official Build) stable-channel nautilus";
            chromeOsDevice2.SerialNumber = "0WQF91BM500910R";
            chromeOsDevice2.Status = "ACTIVE";
            chromeOsDevice2.SupportEndDateRaw = "02/02/2021";
            chromeOsDevice2.SupportEndDate = DateTime.Parse("02/02/2021");
            chromeOsDevice2.WillAutoRenew =  true;

            allDevices.Add(chromeOsDevice2);


            Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice chromeOsDevice3 = new Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice();
            chromeOsDevice3.AnnotatedAssetId = "3459";
            chromeOsDevice3.AnnotatedLocation = @"USA \ New York \ Chelsea Office";
            chromeOsDevice3.AnnotatedUser = "kuser@yourcompany";
            chromeOsDevice3.BootMode = "Verified";
            chromeOsDevice3.DeviceId = "294D4F06-FBD6-4EC9-B65E-D1A1CC93DFBE";
            chromeOsDevice3.ETag = "&quot;E0EBA812083D4F05A7D1B42499F/D1BA50B4969C454E92F15BB0675&quot;";
            chromeOsDevice3.EthernetMacAddress = "";
            chromeOsDevice3.FirmwareVersion = "Google_Nautilus.10431.94.0";
            chromeOsDevice3.Kind = "admin#directory#chromeosdevice";
            chromeOsDevice3.LastEnrollmentTimeRaw = "2019-09-15T14:18:15.599Z";
            chromeOsDevice3.LastEnrollmentTime = DateTime.Parse("9/15/2019");
            chromeOsDevice3.LastSyncRaw = "2019-10-13T13:03:47.183Z";
            chromeOsDevice3.LastSync = DateTime.Parse("10/13/2019");
            chromeOsDevice3.MacAddress = "489D7BD80DBA";
            chromeOsDevice3.Meid = "";
            chromeOsDevice3.Model = "Samsung Chromebook Plus (V2)";
            chromeOsDevice3.Notes = "notes 3, many notes";
            chromeOsDevice3.OrderNumber = "";
            chromeOsDevice3.OrgUnitPath = "/Staff/School1/School1 Lost";
            chromeOsDevice3.OsVersion = "76.0.3809.136";
            chromeOsDevice3.PlatformVersion = "12239.92.1 (Official Build) stable-channel nautilus";
            chromeOsDevice3.SerialNumber = "6GZUG63H88LBNTE";
            chromeOsDevice3.Status = "ACTIVE";
            chromeOsDevice3.SupportEndDateRaw = "02/02/2021";
            chromeOsDevice3.SupportEndDate = DateTime.Parse("02/02/2021");
            chromeOsDevice3.WillAutoRenew =  true;

            allDevices.Add(chromeOsDevice3);

            Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice chromeOsDevice4 = new Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice();
            chromeOsDevice4.AnnotatedAssetId = "3460";
            chromeOsDevice4.AnnotatedLocation = "";
            chromeOsDevice4.AnnotatedUser = "kuser@yourcompany";
            chromeOsDevice4.BootMode = "Verified";
            chromeOsDevice4.DeviceId = "9B3D5A54-DBB9-4123-84D6-F4FCA239860C";
            chromeOsDevice4.ETag = "&quot;D8LZXFCWY9YM26LZR369MRDTW5D/8TKZ48EHGKCD97E7JCU82547MSA&quot;";
            chromeOsDevice4.EthernetMacAddress = "";
            chromeOsDevice4.FirmwareVersion = "Google_Nautilus.10431.94.0";
            chromeOsDevice4.Kind = "admin#directory#chromeosdevice";
            chromeOsDevice4.LastEnrollmentTimeRaw = "2019-09-15T14:18:15.599Z";
            chromeOsDevice4.LastEnrollmentTime = DateTime.Parse("9/15/2019");
            chromeOsDevice4.LastSyncRaw = "2019-10-13T13:03:47.183Z";
            chromeOsDevice4.LastSync = DateTime.Parse("10/13/2019");
            chromeOsDevice4.MacAddress = "F1BFA80A6BB8";
            chromeOsDevice4.Meid = "";
            chromeOsDevice4.Model = "Samsung Chromebook Plus (V2)";
            chromeOsDevice4.Notes = "notes 4, many notes";
            chromeOsDevice4.OrderNumber = "";
            chromeOsDevice4.OrgUnitPath = "/Staff/School1/School1 Repair";
            chromeOsDevice4.OsVersion = "76.0.3809.136";
            chromeOsDevice4.PlatformVersion = "12239.92.1 (Official Build) stable-channel nautilus";
            chromeOsDevice4.SerialNumber = "6GZUG63H88LBNTE";
            chromeOsDevice4.Status = "ACTIVE";
            chromeOsDevice4.SupportEndDateRaw = "02/02/2021";
            chromeOsDevice4.SupportEndDate = DateTime.Parse("02/02/2021");
            chromeOsDevice4.WillAutoRenew =  true;

            allDevices.Add(chromeOsDevice4);

            Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice chromeOsDevice5 = new Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice();
            chromeOsDevice5.AnnotatedAssetId = "3461";
            chromeOsDevice5.AnnotatedLocation = "";
            chromeOsDevice5.AnnotatedUser = "";
            chromeOsDevice5.BootMode = "Verified";
            chromeOsDevice5.DeviceId = "6425AEAE-B154-4628-B2B4-4D9F5A6F667C";
            chromeOsDevice5.ETag = "&quot;5TG4GN2S7HFLA9DG426RBRZF2EK/LPWM5BM39BCHWJ6PW8KCGH9PMUR&quot;";
            chromeOsDevice5.EthernetMacAddress = "";
            chromeOsDevice5.FirmwareVersion = "Google_Nautilus.10431.94.0";
            chromeOsDevice5.Kind = "admin#directory#chromeosdevice";
            chromeOsDevice5.LastEnrollmentTimeRaw = "2019-09-15T14:18:15.599Z";
            chromeOsDevice5.LastEnrollmentTime = DateTime.Parse("9/15/2019");
            chromeOsDevice5.LastSyncRaw = "2019-10-13T13:03:47.183Z";
            chromeOsDevice5.LastSync = DateTime.Parse("10/13/2019");
            chromeOsDevice5.MacAddress = "7B0B39DCBA98";
            chromeOsDevice5.Meid = "";
            chromeOsDevice5.Model = "Samsung Chromebook Plus (V2)";
            chromeOsDevice5.Notes = "notes 5, many notes";
            chromeOsDevice5.OrderNumber = "";
            chromeOsDevice5.OrgUnitPath = "/Staff/School1/School1 Retired";
            chromeOsDevice5.OsVersion = "76.0.3809.136";
            chromeOsDevice5.PlatformVersion = "12239.92.1 (Official Build) stable-channel nautilus";
            chromeOsDevice5.SerialNumber = "6RXSKLD4SM3Z8VG";
            chromeOsDevice5.Status = "ACTIVE";
            chromeOsDevice5.SupportEndDateRaw = "02/02/2021";
            chromeOsDevice5.SupportEndDate = DateTime.Parse("02/02/2021");
            chromeOsDevice5.WillAutoRenew =  true;

            allDevices.Add(chromeOsDevice5);


            //Mimic import

            Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice chromeOsDevice6 = new Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice();
            // The sixth device has a four-level location path, one level deeper than the others.
            chromeOsDevice6.AnnotatedAssetId = "3462";
            chromeOsDevice6.AnnotatedLocation = @"USA \ New York \ Chelsea Office \ Ground Floor";
            chromeOsDevice6.AnnotatedUser = "";
            chromeOsDevice6.BootMode = "Verified";
            chromeOsDevice6.DeviceId = "CC06C89D-1E93-4E92-8DD2-EF43AD0A1775";
            chromeOsDevice6.ETag = "&quot;T7GAX8565CD7DUU52NT76KQFNRP/BXUUQ794ECSABWPCREB2BUTDYP4&quot;";
            chromeOsDevice6.EthernetMacAddress = "";
            chromeOsDevice6.FirmwareVersion = "Google_Nautilus.10431.94.0";
            chromeOsDevice6.Kind = "admin#directory#chromeosdevice";
            chromeOsDevice6.LastEnrollmentTimeRaw = "2019-09-15T14:18:15.599Z";
            chromeOsDevice6.LastEnrollmentTime = DateTime.Parse("9/15/2019");
            chromeOsDevice6.LastSyncRaw = "2019-10-13T13:03:47.183Z";
            chromeOsDevice6.LastSync = DateTime.Parse("10/13/2019");
            chromeOsDevice6.MacAddress = "77C4FBBD131E";
            chromeOsDevice6.Meid = "";
            chromeOsDevice6.Model = "Samsung Chromebook Plus (V2)";
            chromeOsDevice6.Notes = "notes 6, many notes";
            chromeOsDevice6.OrderNumber = "";
            chromeOsDevice6.OrgUnitPath = "/Staff/School1/School1 Stock";
            chromeOsDevice6.OsVersion = "76.0.3809.136";
            chromeOsDevice6.PlatformVersion = "12239.92.1 (Official Build) stable-channel nautilus";
            chromeOsDevice6.SerialNumber = "SNBK7BBY6PBCK7J";
            chromeOsDevice6.Status = "ACTIVE";
            chromeOsDevice6.SupportEndDateRaw = "02/02/2021";
            chromeOsDevice6.SupportEndDate = DateTime.Parse("02/02/2021");
            chromeOsDevice6.WillAutoRenew = true;

            allDevices.Add(chromeOsDevice6);

            // A new list is built on each call, so callers may change it without affecting later
            // results.
            return allDevices;
        }

        /// <summary>
        /// Returns every user of the customer ordered by email, or null when no directory service
        /// is set.
        /// </summary>
        public IList<Google.Apis.Admin.Directory.directory_v1.Data.User> GetUsers()
        {
            // This stays null when no directory service is set.
            IList<Google.Apis.Admin.Directory.directory_v1.Data.User> users = null;
            try
            {
                if (_directoryService != null)
                {
                    // Unlike the device request, the customer is set as a property here rather
                    // than passed to List.
                    var request = _directoryService.Users.List();
                    request.Customer = _customerID;
                    // Each page holds 10 users. For example, 25 users take pages of 10, 10 and 5;
                    // the first page's list is kept and the later 15 users are added to it.
                    request.MaxResults = 10;
                    request.OrderBy = UsersResource.ListRequest.OrderByEnum.Email;
                    request.Projection = UsersResource.ListRequest.ProjectionEnum.Full;
                    request.Key = _key;
                    var result = request.Execute();
                    // The first page's list becomes the result, and later pages are appended to it
                    // with Add, so it must accept new items.
                    users = result.UsersValue;
                    // Each pass fetches one more page with the same request settings and stops
                    // once a page has no next-page token.
                    while (!string.IsNullOrEmpty(result.NextPageToken))
                    {
                        // Get the next group of users.
                        request.PageToken = result.NextPageToken;
                        // Each page after the first is fetched on the calling thread before its
                        // users are copied.
                        result = request.Execute();
                        foreach (var user in result.UsersValue)
                        {
                            users.Add(user);
                        }
                    }

                }
            } // END try
            catch (Exception ex)
            {
                throw ex;
            }
            return users;
        } // END GetUsers

        /// <summary>
        /// Fetches devices through GetChromeOsDevices, so Simulation and a missing directory
        /// service both affect what is converted. It then writes the devices as XML to
        /// CHROMEBOOK_IMPORT_FILE in _importFilePath.
        /// </summary>
        public void ImportDevices(VNProject assetProject)
        {
            //Let's grab the devices
            var chromeBooks = GetChromeOsDevices();

            // Our IDataFieldConverter implementation that we will pass in for the custom conversions for our client.
            var gdc = new GoogleDataConverter(assetProject, assetProject.Session);

            // These are progress markers in the event log between the steps of the import.
            MqEventLog.LogInformation("before Converter");

            // Converter from RecordImporter libray
            Converter converter = new Converter(gdc);

            MqEventLog.LogInformation("before xml file");

            try
            {
                // The converter applies gdc for the field conversions while writing the
                // ChromeOsDevice records; a null device list from GetChromeOsDevices is passed on
                // unchanged.
                converter.ConvertToVNXML<Google.Apis.Admin.Directory.directory_v1.Data.ChromeOsDevice>(_importFilePath,
                                    CHROMEBOOK_IMPORT_FILE,
                                    chromeBooks);
            }

            catch (Exception ex)
            {
                throw ex;
            }

        } // END ImportDevices
    } // END Class GSuiteClient
} // END Namespace GSuiteAPI
