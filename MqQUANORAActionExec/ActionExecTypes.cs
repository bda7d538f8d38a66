/*
 * Runs manual actions against records in a COM-backed project. MqManual.HandleStartManualAction
 * reads an action record's Comments and Summary through the records manager and turns the returned
 * XML into an ADO recordset with MqXMLHelper. It then builds a semicolon-separated field
 * assignment string, passes it through MqMacroHelper.ResolveMacros, and, depending on the
 * execution mode, logs the intended change to a daily file through MqLogToFile, writes the change,
 * or does both, saving the action's status each time. HandleActionUpdated later reads the record's
 * State and marks the action finished when it is 3. MqMacroHelper keeps a cached macro collection
 * and applies text or regex transformations read from the project's local log data store;
 * COM-visible interfaces and enums describe action execution and asset requests.
 */
using MqCenInt;
using MqCenX20;
using MqDBTools404;
using MqQUANORAActionExec;
using MqRules;
using MqSQL10;
using MqUtilsNET;
using MqWebAdapter;
using MqWebAdapter.Providers;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using VNDBUtils;

namespace MqQUANORAActionExec
{
    /// <summary>
    /// Appends timestamped lines to a per-day log file inside an ActionExecLogs folder, creating
    /// the folder when it is missing.
    /// </summary>
    class MqLogToFile
    {
        private string mInstallPath = "";
        public MqLogToFile(IMqCenApp cenApp)
        {
            // The server location is read once, at construction; an empty value makes each
            // LogAction call fall back to the executing assembly's folder.
            mInstallPath = cenApp.ServerLocation;
        }
        public void LogAction(string msg)
        {
            // Day and month are not zero-padded, so day 5 of month 3 gives "5_3_<year>.log" and
            // one file collects every message of that day.
            string filename = DateTime.Now.Day + "_" + DateTime.Now.Month + "_" + DateTime.Now.Year + ".log";
            string textContents = "";
            string path = mInstallPath;
            if (path == "")
            {
                path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
            path = Path.Combine(path, "ActionExecLogs");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = Path.Combine(path, filename);
            // The existing file is read in full and then rewritten with the new entry added, so
            // the entry lands at the end of everything logged earlier that day.
            if(File.Exists(path))
            {
                StreamReader s = new StreamReader(path);
                textContents = s.ReadToEnd();
                s.Close();
            }
            // Each entry starts with a newline, then the current time, "   -   " and the message,
            // so even the first write leaves an empty first line.
            textContents = textContents + System.Environment.NewLine + System.DateTime.Now + "   -   " + msg;
            File.WriteAllText(path, textContents);
        }
    }
}
namespace MqQUANORAActionExec
{
    public partial class MqMacroHelper
    {
        //Cache
        MqSQL10.CMqMacroCollection macroCollection;

        /// <summary>
        /// Builds the macro collection only while the cache is null, so later calls on the same
        /// MqMacroHelper reuse the first collection even when they pass another project.
        /// </summary>
        void InitializeMacroCollection(MqCenX20.CMqProject project, MqCenX20.IMqCenApp cenApp)
        {
            try
            {
                if (macroCollection == null)
                {
                    MqDBTools404.CMqDataStore logDB = MqCenUtils.GetDataStore(project.GetAllDataStores(), MqDBTools404.cenDataStoreType.cenLocalLog);
                    string projectFolder = project.ProjectFolder;
                    object app = cenApp;

                    this.macroCollection = new MqSQL10.CMqMacroCollection();
                    // Initialize takes its arguments by reference, which is why the data store,
                    // folder and app are first copied into locals.
                    this.macroCollection.Initialize(ref logDB, ref projectFolder, ref app);
                }
            }
            catch (Exception ex)
            {
                // Any failure is wrapped, logged and rethrown as whatever LogError returns.
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        private static bool IsNumeric(string stringToTest)
        {
            int result;
            // Only strings that parse as a 32-bit int count, so "1.5" or a value beyond int range
            // returns false.
            return int.TryParse(stringToTest, out result);
        }

        private object GetFieldValue(ADODB.Recordset _issue, object fieldName)
        {
            try
            {
                return _issue.Fields[fieldName].Value;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// Selects every row of the transformation table whose field type column equals
        /// MacroFieldName and applies the rows in recordset order, each one working on the text the
        /// previous one produced.
        /// </summary>
        private string TransformField(string MacroFieldName, string text, MqCenX20.CMqProject project)
        {
            try
            {
                //Query every transformation for this field
                string strReadQuery = "";
                // The name is wrapped in single quotes with embedded quotes doubled, and null
                // becomes an empty string, so O'Neil is matched as 'O''Neil'.
                strReadQuery = string.Format(Constants.SQL_SELECT_FROM_WHERE_EQUAL, Constants.SQL_ALL, MqCenUtils.BracketString(Constants.TBL_FIELD_MACRO_TRANSF),
                MqCenUtils.BracketString(Constants.FLD_FIELD_TYPE), "'" + (MacroFieldName ?? "").Replace("'", "''") + "' ");

                MqDBTools404.cenDSConnectionReturnEnum ppError = MqDBTools404.cenDSConnectionReturnEnum.cenReturnADO;
                ADODB.Recordset _table = new ADODB.Recordset();
                CMqDataStore dsLogDat;
                dsLogDat = MqCenUtils.GetDataStore(project.GetAllDataStores(), MqDBTools404.cenDataStoreType.cenLocalLog);
                // Opened read-only on the local log data store's connection; the recordset is
                // closed after the loop.
                _table.Open(strReadQuery, dsLogDat.GetConnection(ref ppError), ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockReadOnly, (int)ADODB.CommandTypeEnum.adCmdText);
                //Carry out every transformation on the text
                while (!_table.EOF)
                {
                    string TextToReplace = MqCenUtils.IfNull(_table.Fields[Constants.FLD_TEXT_TO_REPLACE]);
                    string Transformation = MqCenUtils.IfNull(_table.Fields[Constants.FLD_TRANSFORMATION]);
                    int nType = MqCenUtils.IfNullL(_table.Fields[Constants.FLD_TRANSFTYPE]);

                    // Type 1 is a case-insensitive regex replace and type 2 a plain replace; rows
                    // with any other type value leave the text unchanged.
                    if (nType == (int)FieldType.Regex)
                    {
                        // An empty replacement becomes a single space, so matches are replaced by
                        // " " rather than removed.
                        if (TextToReplace == string.Empty)
                        {
                            TextToReplace = " ";
                        }
                        text = TagReplacementRegex(text, Transformation, TextToReplace);
                    }
                    else if (nType == (int)FieldType.Text)
                    {
                        if (TextToReplace == string.Empty)
                        {
                            TextToReplace = " ";
                        }
                        text = TagReplacement(text, Transformation, TextToReplace);
                    }

                    _table.MoveNext();
                }
                MqCenUtils.CloseRecordsetADO(_table);
                return text;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        private string TagReplacementRegex(string text, string Transformation, string TextToReplace)
        {
            // Transformation is used as the pattern and TextToReplace as the replacement, so group
            // references such as $1 in the replacement are expanded by Regex.Replace.
            text = Regex.Replace(text, Transformation, TextToReplace, RegexOptions.IgnoreCase); //'Regular expression pattern match and replace
            return text;
        }

        private string TagReplacement(string text, string Transformation, string TextToReplace)
        {
            // string.Replace is ordinal and case-sensitive and replaces every occurrence.
            text = text.Replace(Transformation, TextToReplace);
            return text;
        }

        private struct MqFieldMacro
        {
            public string fieldName;
            public MqParserItem parserItem;
            public int fieldId;
            public MqFieldMacro(string fieldName, MqParserItem parserItem, int fieldId)
            {
                this.fieldName = fieldName;
                this.parserItem = parserItem;
                this.fieldId = fieldId;
            }
        }

        /// <summary>
        /// Values match the numbers stored in the transformation type column.
        /// </summary>
        private enum FieldType
        {
            Regex = 1,
            Text = 2
        }
    }
}
namespace MqQUANORAActionExec
{
    public class MqManual
    {
        protected string delimiter = ";";
        protected string equalOp = "=";
        /// <summary>
        /// Returns true only when the action's status was saved; if the record update returns
        /// false, nothing is saved and false is returned.
        /// </summary>
        public bool HandleStartManualAction(IMqCenApp cenApp, MqCenCore.VNAction actTemp, MqDBTools404.CMqDataStore actionsDB, MqCenX20.CMqProject actionsProject, string execMode)
        {
            try
            {
                bool actionsaved = false;
                bool blnUrlDecode = true;
                int AID = actTemp.ID;
                string fieldname = "Comments;Summary";
                bool blnrecordupdated = false;
                // The start time is set before any branch, but it is stored only when one of the
                // later branches saves the action.
                actTemp.ExecStart = System.DateTime.Now;
                IMqRecordsMgr rMan = (IMqRecordsMgr)actionsProject.Record;

                // Starting set of id=value pairs joined by semicolons; more pairs are appended
                // below before macro resolution.
                string fieldval = "21=5;835=1";

                // Asks for the Comments and Summary fields of this action's record; an empty
                // result skips the extra pairs and macro resolution entirely.
                string strreturninfo = rMan.GetInfo(ref AID, ref fieldname);
                if (strreturninfo != "")
                {
                    MqXMLHelper xh = new MqXMLHelper();
                    ADODB.Recordset returndata = xh.XMLStringToRecordset(strreturninfo);
                    if (!(returndata.EOF))
                    {
                        // The first and second returned columns are encoded with PropStringEncode
                        // and appended as two more pairs.
                        fieldval += ";627=" + VNString.PropStringEncode(MqCenUtils.IfNull(returndata.Fields[0])) + ";862=" + VNString.PropStringEncode(MqCenUtils.IfNull(returndata.Fields[1]));
                        MqMacroHelper mh = new MqMacroHelper();
                        fieldval = mh.ResolveMacros(fieldval, true, actTemp.ID, actionsProject, cenApp);
                    }
                    MqCenUtils.CloseRecordsetADO(returndata);
                }

                // Both logging modes write the would-be assignment string to the daily log;
                // logging-only mode then marks the action successful and saves it without touching
                // the record.
                if (execMode == Constants.EXEC_MODE_LOGGING || execMode == Constants.EXEC_MODE_NORMAL_AND_LOGGING)
                {
                    MqEventLog.LogInformation("Calling log to file" + Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + "ActionExecLogs" + @"\");
                    MqLogToFile mlog = new MqLogToFile(cenApp);
                    mlog.LogAction("Running Action " + actTemp.ID + " in log mode - Connect Action would have been updated with " + fieldval);

                    if (execMode == Constants.EXEC_MODE_LOGGING)
                    {
                        actTemp.ExecStatus = MqCenCore.VNAction.ExecutionStatus.cenProcessingSuccess;
                        actTemp.ExecEnd = System.DateTime.Now;
                        actionsaved = actTemp.Save(actionsDB);
                    }
                }
                // Every mode other than logging-only writes the record with URL decoding on, so
                // normal-and-logging mode both logs and updates; a successful update leaves the
                // action in progress and saves it.
                if (execMode != Constants.EXEC_MODE_LOGGING)
                {
                    if (rMan.Update(ref fieldval, ref AID, ref blnUrlDecode, false, false, ref blnrecordupdated))
                    {
                        actTemp.ExecStatus = MqCenCore.VNAction.ExecutionStatus.cenProcessingProgress;
                        actionsaved = actTemp.Save(actionsDB);
                    }
                }
                return actionsaved;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and the caller only sees false.
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }
        /// <summary>
        /// Reads the record's State through a DtsRecord; 3 marks the action successful, stamps the
        /// end time and saves it, while any other state returns true without saving.
        /// </summary>
        public Boolean HandleActionUpdated(MqCenCore.VNAction actTemp, MqDBTools404.CMqDataStore actionsDB, MqCenCore.VNProject project)
        {
            try
            {
            	MqEventLog.LogInformation("In HandleActionUpdated for " +((MqCenCore.StdDtsRecordClass<MqCenCore.VNAction>)actTemp).ID,MqEventLog.EventLogLevel.cenLogToConsole);
            	int AID = ((MqCenCore.StdDtsRecordClass<MqCenCore.VNAction>)actTemp).ID;
				string FieldName = "State";
				bool returnvalbool = false;
				MqCenCore.DtsRecord dtsActionRec = new MqCenCore.DtsRecord(project.Session, project, AID);
	        	int state = MqCenUtils.IfNullL(dtsActionRec.GetFieldValue(FieldName));
            	MqEventLog.LogInformation("state=" + state,MqEventLog.EventLogLevel.cenLogToCommLog);
                if (state == 3) 
				{
					MqEventLog.LogInformation(" HandleActionUpdated Status Finished=" + state);
					actTemp.ExecStatus = MqCenCore.VNAction.ExecutionStatus.cenProcessingSuccess;
   					actTemp.ExecEnd = System.DateTime.Now;
            		returnvalbool = actTemp.Save(actionsDB);
				}
				else
				{
					returnvalbool = true;
				}
             return returnvalbool;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }
    }
}
namespace MqQUANORAActionExec
{
    public class MqXMLHelper
    {
        /// <summary>
        /// Writes the XML text into an in-memory ADO stream and rewinds it to position 0 so
        /// Recordset.Open reads from the beginning; the stream is closed afterwards and the caller
        /// must close the returned recordset.
        /// </summary>
        public ADODB.Recordset XMLStringToRecordset(string XMLRecordset)
        {
            try
            {
                ADODB.Stream s = new ADODB.Stream();
                ADODB.Recordset r = new ADODB.Recordset();
                s.Open();
                s.WriteText(XMLRecordset, ADODB.StreamWriteEnum.adWriteChar);
                s.Position = 0;
                r.Open(s, Type.Missing, ADODB.CursorTypeEnum.adOpenUnspecified, ADODB.LockTypeEnum.adLockUnspecified, 0);
                s.Close();
                return r;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }

}
namespace MqQUANORAActionExec
{
    [Guid("9DF6E05B-91D8-4e6d-9ADA-BB45A9EA243B")]
    public interface IMqQUANORAActionExec
    {
        void PerformActions(CMqProject project, IMqCenApp cenApp);
        void AddActionsToBeExecuted(CMqDataStore resourcesDat, CMqDataStore actionsDat, int employeeID, actionEventType type, IMqCenApp cenApp);
        void AddActionsToBeExecutedByResource(CMqDataStore resourcesDat, CMqDataStore actionsDat, int resourceID, int resourceStatus, actionEventType type, IMqCenApp cenApp);
    }
    [Guid("D285DFA5-B83E-4b4e-A496-2043A2B2DA02")]
    public enum actionEventType
    {
        provisioning = 1,
        deprovisioning = 2,
        hiringApproval = 3,
        request = 4,
        repair = 5,
        Custom = 6,
        /// <summary>
        /// serviceRequestApproval is an alias of hiringApproval, so both names have the value 3.
        /// </summary>
        serviceRequestApproval = hiringApproval
    }
}
namespace MqQUANORAActionExec
{
    [Guid("60871559-9BB4-43a7-91C7-A8D54C9686FA")]
    public interface IVNAssetAllocation
    {
        bool SetAllocatedTotals(int lngAssetID, CMqProject objAssetProject);
    }
}
namespace MqQUANORAActionExec
{
    [Guid("FFC0802A-8E54-4b41-837A-E4C405304E5D")]
    public interface IVNAssetMgr
    {
        int GenerateRequestAction(
            int iAssetType,
            int iAssetID,
            CMqDataStore dsAssetsDat,
            CMqProject oActionsProj,
            assetRequestType iRequestType
        );

        /// <summary>
        /// sMsg is by reference, so an implementation can hand a message back to the caller
        /// alongside the result.
        /// </summary>
        bool Fulfill(
           int iAssetID,
           int iRequestActionID,
            IMqCenApp objCenApp,
            ref String sMsg
        );

    }

    [Guid("09CDEF05-9BE6-4fc0-AC4F-71925E43F20B")]
    public enum assetRequestType
    {
        request = 1,
        role = 2
    }
}
