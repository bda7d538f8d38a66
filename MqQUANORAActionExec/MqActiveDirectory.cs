/*
 * Builds a command line for an external directory-services launcher from an action's Active
 * Directory settings, then runs it, logs it or does both, depending on the execution mode.
 * HandleADTask stamps the action's start time and sets up a macro resolver bound to this action
 * before calling GetCommandLine. Each argument value goes through ArgValue, which resolves macros
 * and escapes quotes. Password arguments are masked by MaskSecrets before the line reaches any
 * log. The action is then marked completed and saved, and the save result becomes the method's
 * result.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using MqCenCore;
using MqCenX20;
using MqDBTools404;
using MqUtilsNET;

namespace MqQUANORAActionExec
{
    internal class MqActiveDirectory
    {
        /// <summary>
        /// Reassigned on every HandleADTask call and read by ArgValue, so GetCommandLine and the
        /// argument helpers only work after HandleADTask has set it.
        /// </summary>
        private Func<string, string> mResolveMacros;

        public Boolean HandleADTask(IMqCenApp cenApp, CMqProject actionsProject, VNAction actTemp,
                                    CMqDataStore actionsDB, string execMode)
        {
            try
            {
                actTemp.ExecStart = DateTime.Now;
                // The closure captures this action's ID, project and app, so every argument of
                // this command line resolves macros in this action's context.
                mResolveMacros = strValue => new MqMacroHelper().ResolveMacros(strValue, false, actTemp.ID, actionsProject, cenApp);
                string strCommandLine = GetCommandLine(actTemp, actionsProject);
                // An empty string means ActionTask matched none of the switch cases. Nothing is
                // logged or run, but the action is still marked completed and saved below.
                if (strCommandLine != "")
                {
                    int lngActionID = ((StdDtsRecordClass<VNAction>)actTemp).ID;
                    // Both logging modes write the would-be command, with secrets masked, to the
                    // action log file.
                    if (execMode == Constants.EXEC_MODE_LOGGING || execMode == Constants.EXEC_MODE_NORMAL_AND_LOGGING)
                    {
                        MqLogToFile objLog = new MqLogToFile(cenApp);
                        objLog.LogAction("Running Action " + lngActionID +
                                         " in log mode - Active Directory action would have been run with " +
                                         MaskSecrets(strCommandLine));
                    }
                    // Every mode except pure logging runs the command, so normal-and-logging both
                    // logs it and runs it.
                    if (execMode != Constants.EXEC_MODE_LOGGING)
                    {
                        MqCommand objCommand = new MqCommand();
                        MqEventLog.LogInformation("In HandleADTask, command line=" + MaskSecrets(strCommandLine) +
                                                  " for Action:" + lngActionID);
                        objCommand.RunCommand(strCommandLine);
                    }
                }
                actTemp.ExecStatus = VNAction.ExecutionStatus.Completed;
                actTemp.ExecEnd = DateTime.Now;
                // Reached only if nothing above threw. On an exception the status and end time are
                // not saved and the method returns false.
                return actTemp.Save(actionsDB);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        private String GetCommandLine(VNAction actTemp, CMqProject project)
        {
            try
            {
                string strCommandLine = "";
                // Expects the launcher executable in the same folder as the executing assembly.
                // The path is quoted so spaces survive, and the trailing space separates it from
                // the first switch.
                string strLauncher = "\"" + Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) +
                                     Path.DirectorySeparatorChar + "DirectoryServicesAdapter.Launcher.exe\" ";
                // Appended to every command line, after all the task-specific arguments.
                string strTail = " /l=\"eventlog\" /p=\"encrypted\" /s=\"ad\"";
                switch (actTemp.ActionTask)
                {
                    case Constants.ACTION_TASK_CREATE_ACCOUNT:
                        // Account creation is the only task that passes the OU, names and home
                        // directory together. Its new password is encrypted before it is escaped.
                        strCommandLine = strLauncher + "/new /d=\"" + ArgValue(actTemp.ADActionInfo.Domain) +
                                         "\" /ou=\"" + ArgValue(actTemp.ADActionInfo.OU) +
                                         "\" /u=\"" + ArgValue(actTemp.ADActionInfo.UserName) +
                                         "\" /up=\"" + ArgValue(MqCenUtils.Encrypt(actTemp.ADActionInfo.Password)) +
                                         "\" /fn=\"" + ArgValue(actTemp.ADActionInfo.FirstName) +
                                         "\" /ln=\"" + ArgValue(actTemp.ADActionInfo.LastName) + "\"" +
                                         GetAdminArgs(actTemp) +
                                         " /hd=\"" + ArgValue(actTemp.ADActionInfo.HomeDirectory) + "\"" + strTail;
                        break;
                    case Constants.ACTION_TASK_DISABLE_ACCOUNT:
                        strCommandLine = strLauncher + "/disable" + GetUserArgs(actTemp) + GetAdminArgs(actTemp) + strTail;
                        break;
                    case Constants.ACTION_TASK_DELETE_ACCOUNT:
                        strCommandLine = strLauncher + "/delete" + GetUserArgs(actTemp) + GetAdminArgs(actTemp) + strTail;
                        break;
                    case Constants.ACTION_TASK_ENABLE_ACCOUNT:
                        strCommandLine = strLauncher + "/enable" + GetUserArgs(actTemp) + GetAdminArgs(actTemp) + strTail;
                        break;
                    case Constants.ACTION_TASK_ASSIGN_TO_OU:
                        strCommandLine = strLauncher + "/changeOU" + GetUserArgs(actTemp) +
                                         " /ou=\"" + ArgValue(actTemp.ADActionInfo.OU) + "\"" +
                                         GetAdminArgs(actTemp) + strTail;
                        break;
                    case Constants.ACTION_TASK_ADD_TO_GROUP:
                        strCommandLine = strLauncher + "/addGroup" + GetUserArgs(actTemp) +
                                         " /grp=\"" + ArgValue(actTemp.ADActionInfo.GroupName) + "\"" +
                                         GetAdminArgs(actTemp) + strTail;
                        break;
                    case Constants.ACTION_TASK_REMOVE_FROM_GROUP:
                        strCommandLine = strLauncher + "/remGroup" + GetUserArgs(actTemp) +
                                         " /grp=\"" + ArgValue(actTemp.ADActionInfo.GroupName) + "\"" +
                                         GetAdminArgs(actTemp) + strTail;
                        break;
                    case Constants.ACTION_TASK_CHANGE_PWD:
                        // The side effects below run while the command line is being built.
                        // GetCommandLine runs before the mode checks, so the asset's stored
                        // password also changes in logging mode. For any other event type, the
                        // existing ADActionInfo.Password is sent as it is.
                        if (actTemp.EventType == (int)actionEventType.provisioning)
                        {
                            actTemp.ADActionInfo.Password = PasswordGenerator.GenerateAlphanumeric();
                            actTemp.Asset.Password = MqCenUtils.Encrypt(actTemp.ADActionInfo.Password);
                            actTemp.Asset.SavePassword();
                        }
                        else if (actTemp.EventType == (int)actionEventType.deprovisioning)
                        {
                            actTemp.ADActionInfo.Password = string.Empty;
                            actTemp.Asset.ClearPassword();
                        }
                        MqEventLog.LogInformation("MqActiveDirectory.GetCommandLine On: ACTION_TASK_CHANGE_PWD. The new password has been stored.",
                                                  MqEventLog.EventLogLevel.Verbose);
                        strCommandLine = strLauncher + "/changePass" + GetUserArgs(actTemp) +
                                         " /up=\"" + ArgValue(MqCenUtils.Encrypt(actTemp.ADActionInfo.Password)) + "\"" +
                                         GetAdminArgs(actTemp) + strTail;
                        break;
                    case Constants.ACTION_TASK_RESET_PWD:
                        strCommandLine = strLauncher + "/resetPass" + GetUserArgs(actTemp) + GetAdminArgs(actTemp) + strTail;
                        break;
                    case Constants.ACTION_TASK_SET_HOME_DIR:
                        strCommandLine = strLauncher + "/sethomedirectory" + GetUserArgs(actTemp) + GetAdminArgs(actTemp) +
                                         " /hd=\"" + ArgValue(actTemp.ADActionInfo.HomeDirectory) + "\"" + strTail;
                        break;
                }
                return strCommandLine;
            }
            catch (Exception ex)
            {
                // Logs and rethrows the wrapped exception. HandleADTask catches it and returns
                // false.
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// Returns a fragment with a leading space and quoted values, ready to append after a task
        /// switch.
        /// </summary>
        private String GetUserArgs(VNAction actTemp)
        {
            return " /d=\"" + ArgValue(actTemp.ADActionInfo.Domain) +
                   "\" /u=\"" + ArgValue(actTemp.ADActionInfo.UserName) + "\"";
        }

        private String GetAdminArgs(VNAction actTemp)
        {
            return " /a=\"" + ArgValue(actTemp.ADActionInfo.PrivilegedUserName) +
                   "\" /ap=\"" + ArgValue(actTemp.ADActionInfo.PrivilegedUserPwd) + "\"";
        }

        //the value as one argument between quotes: its macros resolved, then its quotes and the backslashes before a quote or its end escaped
        private String ArgValue(string strValue)
        {
            // For example, say "hi" becomes say \"hi\", and C:\home\ becomes C:\home\\, so the
            // closing quote added by the caller is not read as escaped.
            return Regex.Replace(Regex.Replace(mResolveMacros(strValue), "(\\\\*)\"", "$1$1\\\""), "(\\\\+)\\z", "$1$1");
        }

        private static String MaskSecrets(string strCommandLine)
        {
            // Keeps the /up=" or /ap=" prefix and replaces the value with ***. The \\. branch
            // steps over escaped quotes, so /up="a\"b" becomes /up="***" and is not cut off at the
            // inner quote.
            return Regex.Replace(strCommandLine, "(/(?:up|ap)=\")(?:\\\\.|[^\"\\\\])*\"", "$1***\"");
        }
    }
}
