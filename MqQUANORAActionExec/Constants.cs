/*
 * Central table of named values shared by the action-execution code: table and column names, SQL
 * text fragments, macro markers, delimiters for record-manager value strings, and integer codes
 * for action types, Active Directory tasks, statuses and execution modes. Other classes read these
 * instead of repeating literals. For example, MqActionCol filters on ACTION_STATE_CLOSED, and
 * MqApproval compares its execMode argument with the EXEC_MODE strings and a record state with
 * CONNECT_ACTION_CLOSED_STATE_VALUE. The MqCenX20 import is there for the cenSetting type used by
 * the SETTING_EXT entries.
 */
using MqCenX20;

namespace MqQUANORAActionExec
{
    public class Constants
    {
        /// <summary>
        /// Zero is the value VNActionMgr.TriggerExecuteByAsset passes as the previous-action
        /// argument when it starts actions for an asset.
        /// </summary>
        public const int PREV_ACTION_NONE = 0;
        
        public const int STATE_ACTIVE = 1;
        public const int STATE_INACTIVE = 2;
        public const int STATE_PAUSED = 3;
        
        public const int EMP_STATUS_TERMINATED = 3;

        /// <summary>
        /// These names are static readonly, unlike the const members. Callers in other assemblies
        /// read them at run time, so a change here takes effect without rebuilding those callers.
        /// </summary>
        public static readonly string TBL_MAIL_QUEUE = "tblMailQueue";
        public static readonly string FLD_ID = "nID";
        public static readonly string FLD_FROM = "tFrom";
        public static readonly string FLD_RECIPIENTS = "tRecipients";
        public static readonly string FLD_CC = "mCC";
        public static readonly string FLD_SUBJECT = "tSubject";
        public static readonly string FLD_BODY_TEXT = "mBodyText";
        public static readonly string FLD_mATTACHMENTS = "mAttachments";
        public static readonly string FLD_HTML_BODY = "bHTMLBody";
        public static readonly string FLD_REPLY_TO = "tReplyTo";
        public static readonly string FLD_MESSAGE_ID = "nMessageID";
        public static readonly string FLD_REQUIRE_RECEIPT = "bRequireReceipt";




        public const string FLD_ASSET_SUB_STATUS = "Asset_Sub_Status";

        /// <summary>
        /// These are plain static fields, not readonly, so any code can reassign them. They hold
        /// the same characters as REC_MGR_FLD_DELIM and REC_MGR_FLD_VAL_DELIM below, and as the
        /// pair format MqApproval builds, such as "21=14;835=1".
        /// </summary>
        public static string REC_MGR_DELIM = ";";
        public static string REC_MGR_EQUAL_OP = "=";

        public static readonly string MQ_LESS_THAN = "<";
        public static readonly string MQ_FIELD_MACRO_NAME = "MqField:";
        /// <summary>
        /// Static initializers run in textual order, so this line needs both parts declared above
        /// it. If it were moved above them, both would still be null and the concatenation would
        /// give an empty string instead of "&lt;MqField:".
        /// </summary>
        public static readonly string MQ_FIELD_MACRO_PREFIX = MQ_LESS_THAN + MQ_FIELD_MACRO_NAME;
        /// <summary>
        /// The fragments carry their own leading and trailing spaces, so they can be joined to
        /// names with plain concatenation without running words together.
        /// </summary>
        public static readonly string SQL_SELECT = " SELECT ";
        public static readonly string SQL_FROM = " FROM ";
        public static readonly string SQL_AND = " AND ";
        public static readonly string SQL_EQUAL = " = ";
        public static readonly string SQL_WHERE = " WHERE ";
        /// <summary>
        /// This is used with string.Format. For example, SQL_ALL, TBL_MAIL_QUEUE, FLD_ID and 5 give
        /// "SELECT * FROM tblMailQueue WHERE nID = 5"; the value is inserted as given, without
        /// quoting.
        /// </summary>
        public static readonly string SQL_SELECT_FROM_WHERE_EQUAL = "SELECT {0} FROM {1} WHERE {2} = {3}";
        public static readonly string SQL_ALL = "*";

        public static readonly string TBL_FIELD_MACRO_TRANSF = "tblFieldMacroTransf";
        public static readonly string FLD_FIELD_TYPE = "tFieldType";
        public static readonly string FLD_TEXT_TO_REPLACE = "mTextToReplace";
        public static readonly string FLD_TRANSFORMATION = "mTransformation";
        public static readonly string FLD_TRANSFTYPE = "nTranfType";

        /// <summary>
        /// All three hold the same text. HandleApprovalUpdated compares a record state with
        /// CONNECT_ACTION_CLOSED_STATE_VALUE using string ==, which is exact and case-sensitive, so
        /// "closed" would not match.
        /// </summary>
        public static readonly string HD_CLOSED_STATE_VALUE = "Closed";
        public static readonly string CM_CLOSED_STATE_VALUE = "Closed";
        public static readonly string CONNECT_ACTION_CLOSED_STATE_VALUE = "Closed";

        public static readonly int RESOURCE_PROJECT_ID = 15;
        public static readonly int ACTIONS_PROJECT_ID = 16;

        /// <summary>
        /// These codes are const, so the compiler copies their values into every caller; changing
        /// one means rebuilding each assembly that uses it.
        /// </summary>
        public const int ACTION_TYPE_CM_TICKET = 1;
        public const int ACTION_TYPE_COMMAND = 2;
        public const int ACTION_TYPE_HD_TICKET = 3;
        public const int ACTION_TYPE_CONNECT = 4;
        public const int ACTION_TYPE_SEND_EMAIL = 5;
        public const int ACTION_TYPE_APPROVAL = 6;
        public const int ACTION_TYPE_ACTIVE_DIRECTORY = 7;
        public const int ACTION_TYPE_REQUEST_ASSET = 8;

        /// <summary>
        /// Task codes 4 and 8 are not assigned in this list.
        /// </summary>
        public const int ACTION_TASK_CREATE_ACCOUNT = 1;
        public const int ACTION_TASK_DISABLE_ACCOUNT = 2;
        public const int ACTION_TASK_DELETE_ACCOUNT = 3;
        public const int ACTION_TASK_ASSIGN_TO_OU = 5;
        public const int ACTION_TASK_ADD_TO_GROUP = 6;
        public const int ACTION_TASK_REMOVE_FROM_GROUP = 7;
        public const int ACTION_TASK_CHANGE_PWD = 9;
        public const int ACTION_TASK_ENABLE_ACCOUNT = 10;
        public const int ACTION_TASK_RESET_PWD = 11;        
        public const int ACTION_TASK_SET_HOME_DIR = 12;

        public static readonly string FLD_SUBMITTER = "nSubmitterID";
        public static readonly string FLD_OWNER = "nUserID";

        public static readonly string FLD_ACTIONS_ASSET_REQUEST_ID = "Asset_Request_ID";
        /// <summary>
        /// This holds the same column name as FLD_OWNER.
        /// </summary>
        public static readonly string FLD_ACTIONS_REQ_OWNER = "nUserID";
        public static readonly string FLD_ACTIONS_REQ_LVL_1_APPR = "Voters_ID1";
        public static readonly string FLD_ACTIONS_REQ_LVL_2_APPR = "Voters_ID2";
        public static readonly string FLD_ACTIONS_REQ_LVL_3_APPR = "Voters_ID3";
        public static readonly string FLD_ACTIONS_REQ_PRIORITY = "nPriorityID";
        public static readonly string FLD_ACTIONS_ACTION_TYPE = "Action_Type";
        public static readonly string FLD_ACTIONS_EVENT_TYPE = "Event_Type";
        public static readonly string FLD_ACTIONS_ACTION_STARTED = "Action_Started";
        public static readonly string FLD_ACTIONS_APPROVAL_QUESTION = "Approval_Question";
        public static readonly string FLD_ACTIONS_MIN_VOTERS = "Minimum_Voters";
        public static readonly string FLD_ACTIONS_REQUESTED_OWNER = "Requested_Asset_Owner";

        public static readonly int ACTION_STATUS_COMPLETED = 7;
        public static readonly int ACTION_STATUS_AWAITING_LVL_1 = 14;
        public static readonly int ACTION_STATUS_AWAITING_LVL_2 = 15;
        public static readonly int ACTION_STATUS_AWAITING_LVL_3 = 16;
        /// <summary>
        /// ACTION_STATE_CLOSED and ACTION_STATE_IGNORE share the value 2. MqActionCol.Load uses
        /// ACTION_STATE_CLOSED to exclude definitions in that state.
        /// </summary>
        public static readonly int ACTION_STATE_CLOSED = 2;
        public const int ACTION_STATE_IGNORE = 2;
      
        public static readonly string FLD_ASSETS_NUM_REQUESTED = "Number_Requested";
        public static readonly string FLD_ASSETS_VISIBLE_REQ_FLDS = "Visible_Request_Fields";
        public static readonly string FLD_ASSETS_REQ_ACT_OWNER = "Asset_Request_Owner";
        public static readonly string FLD_ASSETS_REQ_ACT_LVL_1_APPR = "Asset_Request_Level_1_Approvers";
        public static readonly string FLD_ASSETS_REQ_ACT_LVL_2_APPR = "Asset_Request_Level_2_Approvers";
        public static readonly string FLD_ASSETS_REQ_ACT_LVL_3_APPR = "Asset_Request_Level_3_Approvers";
        public static readonly string FLD_ASSETS_REQ_PRIORITY = "Request_Priority";
        public static readonly string FLD_ASSETS_NAME = "tBriefDescription";
        public static readonly string FLD_ASSETS_NO_APPR_GRPS_LVL_1 = "No_Approval_Needed_Level_1";
        public static readonly string FLD_ASSETS_NO_APPR_GRPS_LVL_2 = "No_Approval_Needed_Level_2";
        public static readonly string FLD_ASSETS_NO_APPR_GRPS_LVL_3 = "No_Approval_Needed_Level_3";
        public static readonly string FLD_ASSETS_MIN_APPROVERS_REQ = "Minimum_Approvers_Required";


        public static readonly string TBL_FULFILLMENT = "tblFulfillment";
        /// <summary>
        /// "nID" is also the value of FLD_ID and FLD_DTS_FIELDS_ID.
        /// </summary>
        public static readonly string FLD_FULFILLMENT_ACTION_ID = "nID";
        public static readonly string FLD_FULFILLMENT_ASSET_ID = "nRelID";

        public static readonly int ASSIGN_TYPE_EMPLOYEE = 1;

        public static readonly string MULTI_CHOICE_VAL_DELIM = ";";
        public static readonly string REC_MGR_FLD_VAL_DELIM = "=";
        public static readonly string REC_MGR_FLD_DELIM = ";";

        public static readonly string FLD_DTS_FIELDS_ID = "nID";
        public static readonly string FLD_DTS_FIELDS_NAME = "tName";

        /// <summary>
        /// The modes are strings compared with ==. In MqApproval, "2" logs and skips the record
        /// update, "3" logs and also updates, and any other value, "1" included, updates without
        /// logging.
        /// </summary>
        public const string EXEC_MODE_NORMAL = "1";
        public const string EXEC_MODE_LOGGING = "2";
        public const string EXEC_MODE_NORMAL_AND_LOGGING = "3";

        /// <summary>
        /// These are built by casting integers to cenSetting, so they need not match a named member
        /// of that enum.
        /// </summary>
        public const cenSetting SETTING_EXT_HD_PROJECT_NAME = (cenSetting)410;
        public const cenSetting SETTING_EXT_CM_PROJECT_NAME = (cenSetting)411;
        public const cenSetting SETTING_EXT_VIT_PATH = (cenSetting)412;
        public const cenSetting SETTING_EXT_VIT_USER = (cenSetting)413;
        public const cenSetting SETTING_EXT_VIT_PWD = (cenSetting)414;

        public const string FLD_ASSETS_APPROVAL_NEEDED_FOR = "Approval_Needed_For";
        public const int APPROVAL_NEEDED_FOR_ROLES = 1;
        public const int APPROVAL_NEEDED_FOR_REQS = 2;
        public const int APPROVAL_NEEDED_FOR_ROLES_AND_REQS = 3;


    }
}
