using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.Web;
using System.Linq;
using MqCenCore;
using MqUtilsNET;
using MqRulesNET;
using RecordImporter.Rules_Manager;
using VNDBUtils;
using MqQUANORAActionExec;

namespace RecordImporter
{
    /// <summary>
    /// Scheduled Rule to perform the import of User Records
    /// </summary>
    public class UserImportRule:ImportRule
    {
        #region Inner Objects and Filds

        private const string TBL_MAPPING_GROUP = "tblImp_MappingGroup";
        public const string TBL_GROUP = "tblGroup";
        private const string FLD_EXTERNAL_GROUP_NAME = "ExternalGroupName";
        public const string FLD_USERS_GROUP = "UsersGroup";
        public const string FLD_INTERNAL_GROUP_NAME = "InternalGroupName";
        private const string FLD_GID_AUTHENTICATION = "Authentication";

        /// <summary>
        /// Each inner list is one AND group of fields, and the outer list holds OR alternatives
        /// tried in order. GetFieldIDsTocompareUsers appends to it without clearing, so every
        /// ImportRecords call adds the configured groups again.
        /// </summary>
        private List<List<VNDBUtils.Field>> _fieldIDsTocompare;
        #endregion

        #region Class Properties
        /// <summary>
        /// the user groups to synchronize
        /// </summary>
        public List<MappedUserGroup> UserGroups { get; set; }

        #endregion

        #region Constructor and ctrs Initialization
        /// <summary>
        /// Default constructor  
        /// </summary>
        /// <param name="session">the MqCensusSession to work</param>
        public UserImportRule(MqCenCore.MqCensusSessionCore session)
        {
            // _projectTarget is the users project. When it is null, both loading group mappings
            // and importing do nothing.
            _session = session;
            _fieldIDsTocompare = new List<List<VNDBUtils.Field>>();
            //Get Target Project (user)
            _projectTarget = session.Projects.GetUsersProject();
            UserGroups = new List<MappedUserGroup>();
        }

        /// <summary>
        /// Loads the Rule Parameters
        /// </summary>
        /// <param name="dataRow">the datrarow containing the parameters to import User</param>
        public override void Load(DataRow dataRow)
        {
            //Initializate properties
            UserGroups = new List<MappedUserGroup>();
            // The mapping query filters on RuleID, so it runs after base.Load has read this row.
            base.Load(dataRow);

            //Load User Group mappings
            LoadUserGroupMappingsFromDB();
        }

        /// <summary>
        /// Gets the User group mapping from DataBase
        /// </summary>
        private void LoadUserGroupMappingsFromDB()
        {
            try
            {
                if (_projectTarget != null)
                {
                    //Get Picklist Project
                    MqCenCore.VNProject pList = _session.Projects.Get(MqCenCore.VNProject.ProjTemplate.templatePicklists);

                    //Build SQL to get User Group Mapping
                    StringBuilder sbSQL = new StringBuilder();
                    sbSQL.Append("SELECT [ExternalGroupName],[InternalGroupName] FROM [tblImp_MappingGroup] ");
                    // RuleID is concatenated as a number, so only this rule's mapping rows are
                    // returned.
                    sbSQL.Append(" WHERE nID = " + RuleID);

                    MqEventLog.LogInformation("GetUserGroups: SQL = " + sbSQL.ToString(), MqEventLog.EventLogLevel.elDebug);
                    //Get Data Table with Conciliations
                    using (DataTable dtResults = pList.DataStore(VNDataStore.DataStoreType.dstImportDB).ExecuteQuery(sbSQL.ToString()).Tables[0])
                    {
                        foreach (DataRow row in dtResults.Rows)
                        {
                            MappedUserGroup mappedGroup = new MappedUserGroup(_projectTarget);
                            mappedGroup.ExternalName = row[FLD_EXTERNAL_GROUP_NAME].ToString();
                            // The internal group column holds an ID. GetInternalName resolves it
                            // to the name that AddUserToGroup uses.
                            mappedGroup.InternalID = MqCenUtils.IfNullL(row[FLD_INTERNAL_GROUP_NAME].ToString());
                            //get the internal group name
                            mappedGroup.GetInternalName();
                            UserGroups.Add(mappedGroup);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                
                MqEventLog.LogError(ex);
            }
        }
        #endregion

        #region Class Methods
        /// <summary>
        /// Imports the records
        /// </summary>
        /// <param name="records">the data records from external source</param>
        public void ImportRecords(DataTable records)
        {
            try
            {
                //Sync Users
                if (_projectTarget != null)
                {
                    //Get Users Project
                    MqCenCore.VNProject usersProject = _session.Projects.GetUsersProject();

                    //Get Picklist Project
                    MqCenCore.VNProject pList = _session.Projects.Get(MqCenCore.VNProject.ProjTemplate.templatePicklists);

                    // Must run before the loop, because UserExistsButNotLinked reads
                    // _fieldIDsTocompare.
                    GetFieldIDsTocompareUsers(usersProject);
                    //Set Temporary values that come from the mapping
                    String sToPreFillFromMapping = DefaultValueToStringIDs(usersProject);
                    //Report results
                    StringBuilder sbUsersAdded = new StringBuilder("Imported Users:\n");
                    StringBuilder sbUsersSync = new StringBuilder("Synchronized Users:\n");
                    int nUserID = 0;
                    //iterate the imported data
                    foreach (DataRow rowUser in records.Rows)
                    {
                        //Instance of User info from External source
                        UserInfoToImport oUserInfo = new UserInfoToImport(rowUser, UniqueFields, MappedFields);
                        // convert internal external fields id: <fID>|<value>
                        oUserInfo.AdditionalData = ToStringIDs(rowUser, usersProject) + ";" + sToPreFillFromMapping;
                        //Log
                        MqUtilsNET.MqEventLog.LogInformation("Data to Import:" + oUserInfo.AdditionalData, MqUtilsNET.MqEventLog.EventLogLevel.elDebug);
                        //Synchronize Users between Operational and External records set
                        nUserID = UserExists(usersProject, oUserInfo.ExternalID);
                        // Matches first on the external ID against tUID. Only when that finds
                        // nothing does it fall back to the configured field groups.
                        if (nUserID == 0)
                        {
                            //If user exist modify only the selected fields
                            nUserID= UserExistsButNotLinked(usersProject, rowUser);
                        }
                        // A positive ID means the record is updated; zero means a new record is
                        // added.
                        if (nUserID > 0)
                        {
                            //Update User
                            string sData = oUserInfo.AdditionalData;
                            int nRecordID = nUserID;
                            bool bFlag = false;
                            // Group membership changes only after the record call succeeds. A
                            // failure counts in Errors and skips the group changes.
                            if (usersProject.MqProject.Record.Update(ref sData, ref nRecordID, ref bFlag, false))
                            {
                                //Change Assigned Groups

                                AddUserToGroup(oUserInfo);
                                //Update Counter
                                TotalSynchronized++;
                                sbUsersSync.Append(nUserID + "," + oUserInfo.UserName + "," + oUserInfo.ExternalID + "\n");
                                MqUtilsNET.MqEventLog.LogInformation("UserImportRule.ImportRecords User synchronized: " + oUserInfo.UserName + ", with external ID: " + oUserInfo.ExternalID + ", Data: " + oUserInfo.AdditionalData, MqUtilsNET.MqEventLog.EventLogLevel.elDebug);
                            }
                            else
                            {
                                Errors++;
                                MqUtilsNET.MqEventLog.LogWarning("UserImportRule.ImportRecords Failed to synchronize user: " + oUserInfo.UserName + ", with external ID: " + oUserInfo.ExternalID + ", Data: " + oUserInfo.AdditionalData, MqUtilsNET.MqEventLog.EventLogLevel.elError);
                            }
                        }
                        else
                        {
                            //User Does not exist, continue and add
                            //Complete Data To Import
                            oUserInfo.AdditionalData = oUserInfo.AdditionalData + ";" + GetDefaultValuesOnNew();
                            // New records also get the State and Authentication values, appended
                            // after the mapped values and defaults.
                            string sData = oUserInfo.AdditionalData;
                            bool bFlag = false;
                            // Add returns the new record ID, and any value of zero or less counts
                            // as a failure.
                            if ((nUserID = usersProject.MqProject.Record.Add(ref sData, ref bFlag, false)) > 0)
                            {
                                //Change Assigned Groups

                                AddUserToGroup(oUserInfo);
                                //Update Counter
                                TotalAdded++;
                                sbUsersAdded.Append(nUserID + "," + oUserInfo.UserName + "," + oUserInfo.ExternalID + "\n");
                                MqUtilsNET.MqEventLog.LogInformation("UserImportRule.ImportRecords User added: " + oUserInfo.UserName + ", with external ID: " + oUserInfo.ExternalID + ", Data: " + oUserInfo.AdditionalData, MqUtilsNET.MqEventLog.EventLogLevel.elDebug);
                            }
                            else
                            {
                                Errors++;
                                MqUtilsNET.MqEventLog.LogWarning("UserImportRule.ImportRecords Failed to add user: " + oUserInfo.UserName + ", with external ID: " + oUserInfo.ExternalID + ", Data: " + oUserInfo.AdditionalData, MqUtilsNET.MqEventLog.EventLogLevel.elError);
                            }
                        }


                    }
                    // One summary is logged per call, with one "id,userName,externalID" line for
                    // each user.
                    MqUtilsNET.MqEventLog.LogInformation("UserImportRule.ImportRecords, " + sbUsersAdded.ToString(), MqUtilsNET.MqEventLog.EventLogLevel.elError);
                    MqUtilsNET.MqEventLog.LogInformation("UserImportRule.ImportRecords, " + sbUsersSync.ToString(), MqUtilsNET.MqEventLog.EventLogLevel.elError);
                }


            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
        }

        /// <summary>
        /// Add the user to the groups
        /// </summary>
        /// <param name="userToImport"></param>
        private void AddUserToGroup(UserInfoToImport userToImport)
        {
            // Adds the user to every mapped group and then to the built-in Users group; one mapped
            // group therefore means two AddMember calls. An exception skips the remaining groups,
            // including the built-in one.
            try
            {
                foreach (MappedUserGroup group in UserGroups)
                {
                    //Get User Group
                    UserGroup targetGroup = new UserGroup(_projectTarget.Session, group.InternalName);
                    //Add User to Group
                    targetGroup.AddMember(userToImport.UserName);
                }
                //Add User to USERS Group by default
                UserGroup usersGroup = new UserGroup(_projectTarget.Session, UserGroup.BuiltinGroups.Users.Name);
                //Add User to Group
                usersGroup.AddMember(userToImport.UserName);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError("AddUserToGroup: " + ex);
            }

        }



        /// <summary>
        /// Returns the default values entered on Users on new record import, formatted as record SetData string
        /// </summary>
        /// <returns></returns>
        private string GetDefaultValuesOnNew()
        {
            // With State as field 12, Authentication as field 40 and ImportAuthType 2, this
            // returns "12=1;40=2;". A part is left out when its field does not exist.
            string sDefValues = "";

            VNDBUtils.Field fieldState = _projectTarget.Fields.GetField("State");
            if (fieldState != null)
            {
                //State is connected and with value 1
                sDefValues = fieldState.ID + "=" + 1 + ";";
            }
            VNDBUtils.Field fieldGidAuth = _projectTarget.Fields.GetField(FLD_GID_AUTHENTICATION);
            if (fieldGidAuth != null)
            {
                sDefValues = sDefValues + fieldGidAuth.ID + "=" + ImportAuthType + ";";
            }

            return sDefValues;
        }

        /// <summary>
        /// Get a string list to the default value IDs <tagfieldID>|value
        /// </summary>
        /// <param name="project">the project to work</param>
        /// <returns></returns>
        private string DefaultValueToStringIDs(MqCenCore.VNProject project)
        {
            // Joins the defaults as "fieldID=value" pairs separated by semicolons, with no
            // trailing semicolon, for example "5=Active;9=0". Empty defaults and fields the
            // project lacks are skipped. On an exception, whatever was built so far is returned.
            string sRes = string.Empty;
            try
            {
                foreach (DefaultValueField dfv in DefaultValues)
                {
                    MqEventLog.LogInformation("DefaultValueToStringIDs: Getting Field =" + dfv.FieldID, MqEventLog.EventLogLevel.elDebug);
                    VNDBUtils.Field theField = project.Fields.GetField(dfv.FieldID);
                    if (theField != null)
                    {
                        if (!string.IsNullOrEmpty(dfv.DefaultValue))
                        {
                            if (sRes.Length > 0)
                            {
                                sRes = sRes + ";";
                            }
                            sRes = sRes + theField.ID + "=" + dfv.DefaultValue;
                        }
                    }
                    else
                    {
                        MqEventLog.LogInformation("DefaultValueToStringIDs: The Field =" + dfv.FieldID + " is null");
                    }
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return sRes;
        }

        /// <summary>
        /// Check if user exists in Project
        /// </summary>
        /// <param name="project">the project to work</param>
        /// <param name="sID">the value of the field associated to the unique field </param>
        /// <returns></returns>
        private int UserExists(MqCenCore.VNProject project, string sID)
        {
            int retVal=0;
            try
            {
                //Build the People User SQL
                StringBuilder sbPeopleSQL = new StringBuilder();
                sbPeopleSQL.Append("SELECT " + UserAccount.FLD_ID + " FROM tblUser"); //SQL to PEOPLE Project
                // A null ID is compared as an empty string, and quotes are doubled. On an
                // exception retVal stays 0.
                sbPeopleSQL.Append(" WHERE tUID = '" + (sID ?? string.Empty).Replace("'", "''") + "'");

                //Get UserID from People Project: User with the indicated tUID
                retVal = MqUtilsNET.MqCenUtils.IfNullL(_projectTarget.DataStore(VNDataStore.DataStoreType.dstOidDB).ExecuteScalar(sbPeopleSQL.ToString()));

            }
            catch (Exception ex)
            {

                MqEventLog.LogError(ex);
            }
            return retVal;
        }

        /// <summary>
        /// Check if the user already exist, but with other ID
        /// </summary>
        /// <param name="project">the current project</param>
        /// <param name="row">the current row</param>
        /// <returns>the user id, if exists</returns>
        private int UserExistsButNotLinked(MqCenCore.VNProject project, DataRow row)
        {
            // Returns the first user ID matched by any field group, tried in configured order, or
            // 0 when none matches. Blank values are left out of a group, and a group whose values
            // are all blank is not queried. For example, groups [tEmail] and [tFirst,tLast] give
            // "WHERE tEmail = 'a@b'" and then "WHERE tFirst = 'Ann' AND tLast = 'Lee'".
            int retval = 0;
            try {
                //Build the People User SQL
                //Check for any User with the selected fields that are connected
                StringBuilder sbPeopleSQL = new StringBuilder();
                sbPeopleSQL.Append("SELECT " + UserAccount.FLD_ID + " FROM tblUser WHERE ");
                foreach (List<VNDBUtils.Field> lstFields in _fieldIDsTocompare)
                {
                    StringBuilder sbfields = new StringBuilder();
                    foreach (VNDBUtils.Field field in lstFields)
                    {
                       MappedField mappedField = MappedFields.Where(x => x.InternalFieldName == field.Name).FirstOrDefault();
                        //check if the mapped field is not null and fill the data to compare
                        if (mappedField!=null)
                        {
                            // Indexing a column the table lacks throws, which ends the whole
                            // search with 0.
                            string val = row[mappedField.ExternalFieldName].ToString();
                            if (!string.IsNullOrEmpty(val))
                            {
                                if (sbfields.Length>0)
                                {
                                    sbfields.Append(" AND ");
                                }
                                sbfields.Append(field.Name + " = '" + val.Replace("'", "''") + "'");
                            }
                        }
                    }
                
                    if (sbfields.Length>0)
                    {
                        VNDataStore store = this._projectTarget.DataStore(VNDataStore.DataStoreType.dstOidDB);
                        int n = 0;
                        object value = store.ExecuteScalar(sbPeopleSQL.ToString() + sbfields.ToString());
                        if (value != null)
                        {
                            // A non-numeric result leaves n at 0, which counts as no match.
                            Int32.TryParse(value.ToString(), out n);
                            if (n > 0)
                            {
                                retval = n;
                                break;
                            }
                        }
                    }
                    
                     
                }
                
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return retval;
        }

        /// <summary>
        /// The setting uses ';' between OR alternatives and ',' between AND fields, so "A,B;C"
        /// gives the groups [A,B] and [C]. Each token is resolved as a macro to a field ID.
        /// Unresolved or unknown fields are dropped, and a group left empty is not added.
        /// </summary>
        private void GetFieldIDsTocompareUsers(MqCenCore.VNProject usersProject)
        {
            try
            {
                //get if any Macro exists in the setting
                if (usersProject != null)
                {
                    MqRulesNET.MqFieldMacroHelper macroHelper = new MqRulesNET.MqFieldMacroHelper();
                    macroHelper.Initialize(usersProject.MqProject, _session.CenSessionApp, null);
                    MqCenCore.ConfigurationItemManager configurationItemManager = new MqCenCore.ConfigurationItemManager(usersProject.Session);
                    String settingValue = configurationItemManager.GetSettingValue(MqCenCore.ConfigurationItemManager.Setting.UserFieldsToCompare);
                    MqQUANORAActionExec.MqMacroHelper mh = new MqQUANORAActionExec.MqMacroHelper();
                    String macroValue = string.Empty;
                    //Separate multiple lookup fields by semicomma
                    List<string> Macro = settingValue.Split(';').ToList();
                    foreach (string item in Macro)
                    {
                        List<VNDBUtils.Field> fieldsToCompare = new List<VNDBUtils.Field>();
                        //Separate fields by commas
                        //For AND operations
                        if (item.Contains(','))
                        {
                            foreach (string field in item.Split(','))
                            {
                                macroValue = macroHelper.ResolveMacro(field);
                                MqEventLog.LogInformation("GetFieldIDsTocompareUsers:Resolve Macro " + field + "=" + macroValue, MqEventLog.EventLogLevel.elDebug);
                                if (!string.IsNullOrEmpty(macroValue))
                                {
                                    // The resolved macro text is read as a numeric field ID.
                                    VNDBUtils.Field fieldToComare = usersProject.Fields.GetField(MqCenUtils.IfNullL(macroValue));
                                    if (fieldToComare != null)
                                        fieldsToCompare.Add(fieldToComare);
                                }
                            }
                        }
                        else
                        {
                            //add one single field ID
                            //get Field ID value
                            macroValue = macroHelper.ResolveMacro(item);
                            MqEventLog.LogInformation("GetFieldIDsTocompareUsers:Resolve Macro " + item + "=" + macroValue, MqEventLog.EventLogLevel.elDebug);
                            if (!string.IsNullOrEmpty(macroValue))
                            {
                                VNDBUtils.Field fieldToComare = usersProject.Fields.GetField(MqCenUtils.IfNullL(macroValue));
                                if (fieldToComare != null)
                                    fieldsToCompare.Add(fieldToComare);
                            }

                        }
                        //Add to the fields to compare
                        if (fieldsToCompare.Count > 0)
                        {
                            _fieldIDsTocompare.Add(fieldsToCompare);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError("GetFieldIDsTocompareUsers: " + ex);
            }
        }
        #endregion
    }

}
