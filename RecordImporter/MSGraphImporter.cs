/*
 * Pulls the members of configured Azure AD groups through Microsoft Graph and hands them, one
 * result page at a time, to the record importer. GetAzureUsers opens a trusted session, loads the
 * user import rules for AD instances and keeps those whose ShouldExecute is true. For each rule it
 * builds a Graph client from the rule's credentials, builds the select list with
 * GetMappedFieldNamesList and queries each mapped group by display name. Each page of members
 * becomes a DataTable; UpdateValues fills in location IDs, email fallbacks and manager names in
 * place, and RecordImporterManager.Import stores the rows.
 */
using Microsoft.Graph;
using System;
using System.Collections.Generic;
using System.Linq;
using MqQUANORAActionExec;
using System.Data;
using RecordImporter.Models;
using MqUtilsNET;
using MqCenCore;
using MqRulesNET;

namespace RecordImporter
{
	public class MSGraphImporter
	{
        private ImportRuleCollection _ruleCollection;
		
        public MSGraphImporter()
        {
            _ruleCollection = new ImportRuleCollection();
        }
        /// <summary>
        /// Runs the whole import. Every exception is logged and swallowed, so nothing reaches the
        /// caller and the CloseSession call after the try still runs. If the trusted session cannot
        /// be opened, no rule is loaded and only the close happens.
        /// </summary>
        public async void GetAzureUsers()
        {
            MqCenCore.MqCensusSessionCore MqCensusSession = new MqCenCore.MqCensusSessionCore();
            try
            {
                VNLogonInfoFile logonInfo = new VNLogonInfoFile(VNLogonInfoFile.GetServiceLogonInfoFile());
                if (MqCensusSession.OpenTrustedSession(logonInfo.User, logonInfo.CenSessionFile, "<TRUSTED_SESSION_KEY>"))
                {
                    List<UserImportRule> rules = _ruleCollection.Load<UserImportRule>(MqCenCore.ImportRuleDefinition.ImportEntityType.Users, MqCenCore.ImportRuleDefinition.SourceSystemType.ADInstance, MqCensusSession);

                    //Selecting rules to run
                    rules = rules.Where(r => r.ShouldExecute()).ToList();
                    if (rules.Count > 0)
                    {
                        MqEventLog.LogInformation("MSGraphImporter.GetAzureUsers. Executing # rules: " + rules.Count, MqEventLog.EventLogLevel.Verbose);
                        // All rules import into the same users project, which is fetched once
                        // before the rule loop.
                        VNProject projectImportTo = MqCensusSession.Projects.GetUsersProject();

                        ///Check if we are running the import based on the defined interval in the rule
                        foreach (UserImportRule rule in rules)
                        {
                            // Each rule carries its own client ID, secret, AD instance and tenant,
                            // so a new authentication provider and Graph client are built per rule
                            // rather than shared.
                            AzureAuthenticationProvider auth = new AzureAuthenticationProvider(rule.ClientID, rule.SecretKey, rule.ADInstance, rule.TenantID);
                            GraphServiceClient client = new GraphServiceClient(auth, null);
                            MqEventLog.LogInformation("GraphServiceClient was created. Interval in hours = " + rule.IntervalInHours + " Dif time = " + DateTime.Now.Subtract(rule.LastRun).TotalMinutes +
                                                " LastRun = " + rule.LastRun + "\nGroup count " + rule.UserGroups.Count + " from Rule = " + rule.RuleID, MqEventLog.EventLogLevel.Verbose);

                            //Getting  the users 
                            string mappedFieldsList = GetMappedFieldNamesList(rule);
                            // The select list is built once per rule and reused for every group
                            // and page of that rule.
                            foreach (var userGroup in rule.UserGroups)
                            {
                                MqEventLog.LogInformation("GetAzureUsers: Getting  group = " + userGroup.ExternalName, MqEventLog.EventLogLevel.Verbose);

                                // userRule is the same object as rule, not a copy. This replaces
                                // the rule's group list with a one-element list holding the
                                // current group before the rule is passed to the import. The
                                // enclosing foreach keeps walking the original list because it
                                // captured that list when the loop started. After the loop, the
                                // rule's UserGroups holds only the last group.
                                var userRule = rule; //We need to send the data to the import manager.
                                userRule.UserGroups = new List<MappedUserGroup>();
                                userRule.UserGroups.Add(userGroup);
                                // The display name goes into an OData string literal, where a
                                // single quote is written as two. For example, Sales 'East'
                                // becomes displayName eq 'Sales ''East'''. A null name becomes an
                                // empty literal. Several groups can share a display name, and each
                                // match is processed by the loop below.
                                IGraphServiceGroupsCollectionPage groups = await client.Groups
                                                        .Request()
                                                        .Filter("displayName eq '" + (userGroup.ExternalName ?? "").Replace("'", "''") + "'")
                                                        .GetAsync();
                                foreach (var group in groups)
                                {
                                    MqEventLog.LogInformation("GetAzureUsers: Getting Users from group " + userGroup.ExternalName, MqEventLog.EventLogLevel.Verbose);
                                    // Select asks only for the mapped external fields, so these
                                    // names become the DataTable columns that UpdateValues reads.
                                    IGroupMembersCollectionWithReferencesPage users = await client.Groups[group.Id]
                                                                       .Members
                                                                       .Request().Select(mappedFieldsList).GetAsync();
                                    // Pages are read until NextPageRequest is null or a page comes
                                    // back with no members. An empty page ends paging even if a
                                    // next-page request exists.
                                    while (users != null)
                                    {
                                        MqEventLog.LogInformation("GetAzureUsers: there are " + users.Count + " to import from " + userGroup.ExternalName, MqEventLog.EventLogLevel.Highest);
                                        if (users.Count > 0)
                                        {
                                            // From here: https://github.com/microsoftgraph/msgraph-sdk-dotnet/issues/195#issuecomment-243075393
                                            //There is a NextPageRequest property for the IGroupMembersCollectionWithReferencesPage 
                                            //which when not null indicates there are more results available 
                                            //and you can call .GetAsync() on that NextPageRequest property to retrieve 
                                            //the next set of results and it will return you a new 
                                            //IGroupMembersCollectionWithReferencesPage instance containing the next page of results.
                                            RecordImporterManager manager = new RecordImporterManager(projectImportTo);
                                            // TotalToImport counts only the current page, not the
                                            // whole group. If the server returns pages of 100, 100
                                            // and 50, Import runs three times with 100, 100 and
                                            // 50.
                                            userRule.TotalToImport = users.Count;
                                            DataTable dt = new DataTableConverter().Convert(users);
                                            // UpdateValues has to run before Import because it
                                            // rewrites the location, email and supervisor cells in
                                            // place. It swallows its own errors, so the page is
                                            // still imported if that rewriting stopped partway.
                                            UpdateValues(dt, MqCensusSession, projectImportTo, client, userRule);
                                            // Import also updates the rule's last-run data, so
                                            // that update happens once per page.
                                            manager.Import(dt, userRule);
                                            if (users.NextPageRequest != null)
                                            {
                                                MqEventLog.LogInformation("GetAzureUsers: there are more users to import from " + userGroup.ExternalName, MqEventLog.EventLogLevel.Highest);
                                                users = await users.NextPageRequest.GetAsync();
                                            }
                                            else
                                            {
                                                users = null;
                                            }
                                        }
                                        else
                                        {
                                            users = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        MqEventLog.LogInformation("GetAzureUsers: there are no import rules to execute", MqEventLog.EventLogLevel.Medium);
                    }
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError("GetAzureUsers: " + ex);
            }
            MqCensusSession.CloseSession();
        }
        /// <summary>
        /// Joins every mapped ExternalFieldName with commas, in MappedFields order, with no leading
        /// or trailing comma. For example, mail, userPrincipalName and id give
        /// "mail,userPrincipalName,id". An empty MappedFields list gives an empty string.
        /// </summary>
        private string GetMappedFieldNamesList(ImportRule rule)
        {
            // This fields will be used to query the users
            // Location and Supervisor will require additional calls to grab the ID and Display Name.
            // The tEmailName and tUserName are mapped together as they are the same field in the CORE. tUserName will be used if no mail is available or defined.

            // We need to create some fields to prepopulates some other fields that depends on the data from Active Directory;
            // We need to create the tUserName to capture the mail field is empty or not defined.
            // We need to create the tUID to capture the UID of the user and then use this ID to retrieve the supervisor.
            // The tUID is a TF that is not defined in the CORE DS so, it will only be used internally to query the mmanager and wont be saved in the CORE.

            string mappedFields = "";
            foreach (var field in rule.MappedFields)
            {
                if (mappedFields != "")
                {
                    mappedFields += ",";
                }
                mappedFields += field.ExternalFieldName;
            }
            MqEventLog.LogInformation("GetMappedFieldNamesList mappedFields=" + mappedFields, MqEventLog.EventLogLevel.Medium);
            return mappedFields;
        }
        /// <summary>
        /// Rewrites the rows of one page in place before import, keyed by the internal names
        /// Location, tEmailName, tUserName, Supervisor and tUID. If a rule has no mapping for one
        /// of these, that step is skipped. A null table does nothing, and any exception is logged
        /// and stops processing of the remaining rows.
        /// </summary>
        private void UpdateValues(DataTable records, MqCensusSessionCore session, VNProject usersProj, GraphServiceClient client, ImportRule rule)
        {
            try
            {
                if (records != null)
                {
                    foreach (DataRow dr in records.Rows)
                    {
                        MappedField mf = rule.MappedFields.Where(f => f.InternalFieldName == "Location").FirstOrDefault();
                        if (mf != null)
                        {
                            MqEventLog.LogInformation("Before convert, loc value = " + MqCenUtils.IfNull(dr[mf.ExternalFieldName]), MqEventLog.EventLogLevel.Verbose);
                            string loc = MqCenUtils.IfNull(dr[mf.ExternalFieldName]);
                            // Non-empty location text is looked up by any key in the users
                            // project. On a match the cell becomes the location ID as text;
                            // otherwise the original text is kept. For example, "Building 4"
                            // matched to location 12 becomes "12".
                            if (loc != "")
                            {
                                VNLocation location = new VNLocationCollection(session, usersProj).FirstWithAnyKey(loc);
                                if (location != null)
                                {
                                    loc = location.ID.ToString();
                                }
                            }
                            dr[mf.ExternalFieldName] = loc;
                            MqEventLog.LogInformation("After convert, loc value = " + MqCenUtils.IfNull(dr[mf.ExternalFieldName]), MqEventLog.EventLogLevel.Verbose);
                        }

                        MappedField emailField = rule.MappedFields.Where(f => f.InternalFieldName == "tEmailName").FirstOrDefault();
                        MappedField userNameField = rule.MappedFields.Where(f => f.InternalFieldName == "tUserName").FirstOrDefault();
                        // The email fallback needs both mappings. The user name is copied into the
                        // email column only when the email cell is empty and the user-name cell is
                        // not, so an existing email is never overwritten.
                        if (emailField != null && userNameField != null)
                        {
                            MqEventLog.LogInformation("Before convert, email value = " + MqCenUtils.IfNull(dr[emailField.ExternalFieldName]), MqEventLog.EventLogLevel.Verbose);
                            if (MqCenUtils.IfNull(dr[emailField.ExternalFieldName]) == "" && MqCenUtils.IfNull(dr[userNameField.ExternalFieldName]) != "")
                            {
                                dr[emailField.ExternalFieldName] = MqCenUtils.IfNull(dr[userNameField.ExternalFieldName]);
                            }
                            MqEventLog.LogInformation("After convert, email value = " + MqCenUtils.IfNull(dr[emailField.ExternalFieldName]), MqEventLog.EventLogLevel.Verbose);
                        }
                        // Manager field
                        MappedField managerField = rule.MappedFields.Where(f => f.InternalFieldName == "Supervisor").FirstOrDefault();
                        MappedField uidField = rule.MappedFields.Where(f => f.InternalFieldName == "tUID").FirstOrDefault();
                        
                        if (managerField != null && uidField != null)
                        {
                            MqEventLog.LogInformation("Before convert, manager value = " + MqCenUtils.IfNull(dr[managerField.ExternalFieldName]), MqEventLog.EventLogLevel.Verbose);
                            // Only an empty supervisor cell triggers a lookup; a value already
                            // returned by Graph is kept.
                            if (MqCenUtils.IfNull(dr[managerField.ExternalFieldName]) == "")
                            {
                                string managerDisplayName = "";
                                // The tUID column supplies the user ID for the manager request.
                                // Without an ID, no request is made and the cell stays empty.
                                string uid = MqCenUtils.IfNull(dr[uidField.ExternalFieldName]);
                                if (uid != "")
                                {
                                    try
                                    {
                                        // This makes one blocking Graph call per row that needs a
                                        // manager. A failed request or a result that is not a User
                                        // ends in the catch, which logs the user as having no
                                        // manager.
                                        User manager = (User)client.Users[uid].Manager.Request().GetAsync().Result;
                                        if (manager != null)
                                        {
                                            managerDisplayName = manager.DisplayName;
                                        }
                                    }
                                    catch
                                    {
                                        MqEventLog.LogInformation("User " + uid + " doesn't have a manager", MqEventLog.EventLogLevel.Low);
                                    }
                                }
                                // An empty or missing display name leaves the supervisor cell
                                // unchanged.
                                if (managerDisplayName != "")
                                {
                                    dr[managerField.ExternalFieldName] = managerDisplayName;
                                }
                            }
                            MqEventLog.LogInformation("After convert, manager value = " + MqCenUtils.IfNull(dr[managerField.ExternalFieldName]), MqEventLog.EventLogLevel.Verbose);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError("UpdateValues:" + ex);
            }
        }
	}
}
