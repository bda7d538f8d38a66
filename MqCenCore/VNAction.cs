/*
 * Loads an action queued for execution from a row that joins its execution-table entry with its
 * Actions record, and writes its progress back. Load fills the properties, the AD account details
 * and an Asset tied to the employee's user record. Save updates tblActionExec by the execution and
 * composite IDs, and the ticket fields of tblDts by the action ID, so Load must run first to set
 * those keys. GetStatus reads the record's state afresh and reports complete once the record is
 * closed.
 */
using System;
using System.Data;
using MqDBTools404;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// An action queued for execution: its row of the execution table (tblActionExec) joined to its record in the Actions
    /// project (tblDts).
    /// </summary>
    public class VNAction : StdDtsRecordClass<VNAction>
    {
        /// <summary>
        /// Values match the nExecStatus column; several names alias the same three values, e.g.
        /// Suspended and cenProcessingProgress both equal ddlexExecuting (2), so a switch can hold
        /// only one case label per value.
        /// </summary>
        public enum ExecutionStatus
        {
            ddlexUndefined = 0,
            ddlexPending = 1,
            ddlexExecuting = 2,
            ddlexComplete = 3,
            Incompleted = ddlexExecuting,
            Suspended = ddlexExecuting,
            cenProcessingProgress = ddlexExecuting,
            Success = ddlexComplete,
            Succeeded = ddlexComplete,
            Completed = ddlexComplete,
            cenProcessingSuccess = ddlexComplete
        }

        /// <summary>
        /// Values of Action_Type; RequestActions selects the alloc (8) actions.
        /// </summary>
        public enum Types
        {
            ddatChangeMgmt = 1,
            ddatCommand = 2,
            ddatHelpDesk = 3,
            ddatManual = 4,
            ddatEmail = 5,
            ddatApproval = 6,
            ddatActiveDirectory = 7,
            alloc = 8
        }

        /// <summary>
        /// Values of nSubstateID; the last three are the states RequestActions fetches and sets.
        /// </summary>
        public enum ActionStatuses
        {
            completed = 7,
            awaitingAutomation = 17,
            automationAwaitingManualService = 18,
            saveAsQuote = 19
        }

        public static class DtsFields
        {
            public static class EventType
            {
                public const string Name = "Event_Type";
            }

            public static class Summary
            {
                public const string Name = "Summary";
            }

            /// <summary>
            /// Numeric codes, unlike the other DtsFields entries, which hold field names.
            /// </summary>
            public static class ApprovalNeededFor
            {
                public const int enmRole = 1;
                public const int enmAsset = 2;
                public const int enmAll = 3;
            }
        }

        /// <summary>
        /// FLD_ID, FLD_COMPOSITE_ID and the execution-status and time columns are columns of
        /// tblActionExec, whose nActionID points to the Actions record; the ticket, type and
        /// employee fields are columns of tblDts.
        /// </summary>
        public const string FLD_ID = "nID";
        public const string FLD_COMPOSITE_ID = "nCompositeID";
        public const string FLD_ACTION_ID = "nActionID";
        public const string FLD_ORDER = "nOrder";
        public const string FLD_EXEC_STATUS = "nExecStatus";
        public const string FLD_TIME_STAMP_START = "dExecStart";
        public const string FLD_TIME_STAMP_END = "dExecEnd";
        public const string FLD_BRIEF_DECRIPTION = "tBriefDescription";
        public const string FLD_TYPE = "Action_Type";
        public const string FLD_PREV_ACT_ID = "Previous_Action";
        public const string FLD_TICKET_ID = "Ticket_ID";
        public const string FLD_TICKET_STATE = "Ticket_State";
        public const string FLD_TICKET_OWNER = "Ticket_Owner";
        public const string FLD_TICKET_STATUS = "Ticket_Status";
        public const string FLD_TICKET_DEFAULT_VALUES = "Ticket_Default_Values";
        public const string FLD_COMMAND = "Command";
        public const string FLD_EMAIL_TO = "Email_To";
        public const string FLD_EMAIL_CC = "Email_Cc";
        public const string FLD_EMAIL_FROM = "Email_From";
        public const string FLD_EMAIL_SUBJECT = "Email_Subject";
        public const string FLD_EMAIL_BODY = "Email_Body";
        public const string FLD_EMAIL_BODY_IS_HTML = "Email_Body_Is_HTML";
        public const string FLD_ACTION_TASK = "Action_Task";
        public const string FLD_GROUP_NAME = "Group_Name";
        public const string FLD_AD_USER_NAME = "AD_User_Name";
        public const string FLD_AD_PASSWORD = "AD_Password";
        public const string FLD_AD_OU = "AD_OU";
        public const string FLD_AD_DOMAIN = "AD_Domain";
        public const string FLD_AD_FIRST_NAME = "AD_First_Name";
        public const string FLD_AD_LAST_NAME = "AD_Last_Name";
        public const string FLD_AD_HOME_DIRECTORY = "AD_Home_Directory";
        public const string FLD_EMPLOYEE_ID = "Employee_ID";
        public const string FLD_START_NO_EARLIER_THAN = "Start_No_Earlier_Than";
        public const string FLD_ACTION_STATE = "Action_State";

        /// <summary>
        /// The nStateID value that GetStatus treats as a closed record.
        /// </summary>
        private const int RECORD_STATE_CLOSED = 3;

        /// <summary>
        /// Users database handed to each Asset that Load creates.
        /// </summary>
        private readonly VNDataStore _usersDB;
        /// <summary>
        /// _execID and _compositeID together key the tblActionExec row that Save updates; they stay
        /// 0 until Load runs.
        /// </summary>
        private int _execID;
        private int _compositeID;

        public VNAction(VNDataStore usersDB)
        {
            _usersDB = usersDB;
            // Created here so that Load can fill its properties without a null check.
            ADActionInfo = new ADActionInfo();
        }

        public int ActionType { get; set; }
        public int ActionTask { get; set; }
        public int EventType { get; set; }
        public int PrevAction { get; set; }
        public int TicketID { get; set; }
        public int EmployeeID { get; set; }
        public ExecutionStatus ExecStatus { get; set; }
        public DateTime ExecStart { get; set; }
        public DateTime ExecEnd { get; set; }
        public DateTime EarliestStartDate { get; set; }
        public string TicketState { get; set; }
        public string TicketOwner { get; set; }
        public string TicketDefaultValues { get; set; }
        public string Command { get; set; }
        public string EmailTo { get; set; }
        public string EmailFrom { get; set; }
        public string EmailCc { get; set; }
        public string EmailSubject { get; set; }
        public string EmailBody { get; set; }
        public bool EmailBodyIsHTML { get; set; }
        public ADActionInfo ADActionInfo { get; private set; }
        /// <summary>
        /// Null until Load runs.
        /// </summary>
        public Asset Asset { get; private set; }

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Load and save

        public void Load(DataRow row)
        {
            // The row's nID is the execution row's ID, while the action's own ID comes from
            // nActionID; Save relies on keeping the two apart.
            _execID = MqCenUtils.IfNullL(row[FLD_ID]);
            _compositeID = MqCenUtils.IfNullL(row[FLD_COMPOSITE_ID]);
            ID = MqCenUtils.IfNullL(row[FLD_ACTION_ID]);
            // The cast has no range check; an unknown number is kept as an unnamed value.
            ExecStatus = (ExecutionStatus)MqCenUtils.IfNullL(row[FLD_EXEC_STATUS]);
            ExecStart = MqCenUtils.IfNullDate(row[FLD_TIME_STAMP_START]);
            ExecEnd = MqCenUtils.IfNullDate(row[FLD_TIME_STAMP_END]);
            EventType = MqCenUtils.IfNullL(row[DtsFields.EventType.Name]);
            ActionType = MqCenUtils.IfNullL(row[FLD_TYPE]);
            PrevAction = MqCenUtils.IfNullL(row[FLD_PREV_ACT_ID]);
            TicketID = MqCenUtils.IfNullL(row[FLD_TICKET_ID]);
            TicketState = MqCenUtils.IfNull(row[FLD_TICKET_STATE]);
            TicketOwner = MqCenUtils.IfNull(row[FLD_TICKET_OWNER]);
            TicketDefaultValues = MqCenUtils.IfNull(row[FLD_TICKET_DEFAULT_VALUES]);
            Command = MqCenUtils.IfNull(row[FLD_COMMAND]);
            EmailTo = MqCenUtils.IfNull(row[FLD_EMAIL_TO]);
            EmailCc = MqCenUtils.IfNull(row[FLD_EMAIL_CC]);
            EmailFrom = MqCenUtils.IfNull(row[FLD_EMAIL_FROM]);
            EmailSubject = MqCenUtils.IfNull(row[FLD_EMAIL_SUBJECT]);
            EmailBody = MqCenUtils.IfNull(row[FLD_EMAIL_BODY]);
            EmailBodyIsHTML = MqCenUtils.IfNullBoolean(row[FLD_EMAIL_BODY_IS_HTML]);
            ActionTask = MqCenUtils.IfNullL(row[FLD_ACTION_TASK]);
            ADActionInfo.GroupName = MqCenUtils.IfNull(row[FLD_GROUP_NAME]);
            ADActionInfo.UserName = MqCenUtils.IfNull(row[FLD_AD_USER_NAME]);
            ADActionInfo.Password = MqCenUtils.IfNull(row[FLD_AD_PASSWORD]);
            ADActionInfo.OU = MqCenUtils.IfNull(row[FLD_AD_OU]);
            ADActionInfo.Domain = MqCenUtils.IfNull(row[FLD_AD_DOMAIN]);
            ADActionInfo.FirstName = MqCenUtils.IfNull(row[FLD_AD_FIRST_NAME]);
            ADActionInfo.LastName = MqCenUtils.IfNull(row[FLD_AD_LAST_NAME]);
            ADActionInfo.HomeDirectory = MqCenUtils.IfNull(row[FLD_AD_HOME_DIRECTORY]);
            EmployeeID = MqCenUtils.IfNullL(row[FLD_EMPLOYEE_ID]);
            EarliestStartDate = MqCenUtils.IfNullDate(row[FLD_START_NO_EARLIER_THAN]);
            // A new Asset is made on each Load, tied to the employee ID just read.
            Asset = new Asset(_usersDB, EmployeeID);
        }

        /// <summary>
        /// Writes the execution state to the action's row of the execution table and the ticket it follows to its record.
        /// </summary>
        public bool Save(CMqDataStore actionsDB)
        {
            try
            {
                VNDataStore actions = new VNDataStore(actionsDB);
                // Both keys pick the row, e.g. _execID 5 with _compositeID 2 updates only that
                // pair's row; DateValue writes an unset DateTime as NULL.
                actions.ExecuteNonQuery("UPDATE [tblActionExec] SET [" + FLD_EXEC_STATUS + "]=" + (int)ExecStatus + ", [" + FLD_TIME_STAMP_START + "]=" + DateValue(ExecStart) +
                    ", [" + FLD_TIME_STAMP_END + "]=" + DateValue(ExecEnd) + " WHERE [" + FLD_ID + "]=" + _execID + " AND [" + FLD_COMPOSITE_ID + "]=" + _compositeID);
                // Only the ticket ID, state and owner are written back; the other loaded fields
                // are not saved.
                actions.ExecuteNonQuery("UPDATE [tblDts] SET [" + FLD_TICKET_ID + "]=" + TicketID + ", [" + FLD_TICKET_STATE + "]=" + VNString.SurroundSingleQuote(TicketState) +
                    ", [" + FLD_TICKET_OWNER + "]=" + VNString.SurroundSingleQuote(TicketOwner) + " WHERE [nID]=" + ID);
                return true;
            }
            catch (Exception ex)
            {
                // A failure is logged and reported as false; if the first UPDATE ran and the
                // second failed, the first stays applied.
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        /// <summary>
        /// The execution status that the action's record shows: complete once the record is closed.
        /// </summary>
        public ExecutionStatus GetStatus(VNProject project)
        {
            // Reads the record afresh through DtsRecord; when nStateID reads as 3 (closed) the
            // result is ddlexComplete whatever ExecStatus holds, otherwise the loaded ExecStatus
            // is returned.
            return MqCenUtils.IfNullL(new DtsRecord(project.Session, project, ID).GetFieldValue("nStateID")) == RECORD_STATE_CLOSED ? ExecutionStatus.ddlexComplete : ExecStatus;
        }

        private static string DateValue(DateTime value)
        {
            // Ticks of 0 means default(DateTime), taken as unset; other dates are quoted in the
            // shared output format, e.g. an ExecEnd that was never set is written as NULL.
            return value.Ticks == 0 ? "NULL" : "'" + value.ToString(CenUtilsNETConstants.DATETIME_OUTPUT_FORMAT) + "'";
        }

        #endregion
    }

    /// <summary>
    /// The directory account an Active Directory action works on.
    /// </summary>
    public class ADActionInfo
    {
        public string Domain { get; set; }
        public string OU { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string HomeDirectory { get; set; }
        public string GroupName { get; set; }
        /// <summary>
        /// Load fills Domain through GroupName from the action record; these two privileged-account
        /// properties are not set there.
        /// </summary>
        public string PrivilegedUserName { get; set; }
        public string PrivilegedUserPwd { get; set; }
    }
}
