using System;
using MqUtilsNET;
using MqCenX20;
using MqCenCore;
using MqDBTools404;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace MqQUANORAActionExec
{
    class MqCommand
    {
        /// <summary>
        /// Process to handle all necessary processing related to an Action being a Command action
        /// </summary>
        /// <param name="actTemp">current action that triggered the execution of the command</param>
        /// <param name="actionsDB">the databaes object of the executing project</param>
        /// <param name="actionsProject">the project object of the executing project</param>
        /// <param name="execMode">The execution mode, log only or fully execute</param>
        /// <returns>a flag representing whether or not the execution was successful</returns>
        public bool HandleRunCommand(IMqCenApp cenApp, CMqProject actionsProject, VNAction actTemp, CMqDataStore actionsDB, string execMode)
        {
            try
            {
                actTemp.ExecStart = DateTime.Now;

                var command = actTemp.Command;

                MqMacroHelper macroHelper = new MqMacroHelper();
                command = macroHelper.ResolveMacros(command, false, actTemp.ID, actionsProject, cenApp);

                // NORMAL_AND_LOGGING both logs and runs, while LOGGING only logs. Either way the
                // action ends as Success, since RunCommand returns once the process starts.
                if (execMode == Constants.EXEC_MODE_LOGGING || execMode == Constants.EXEC_MODE_NORMAL_AND_LOGGING)
                {
                    MqLogToFile logger = new MqLogToFile(cenApp);
                    logger.LogAction("Running Action " + actTemp.ID + " in log mode - Command would have been executed: " + command);
                }

                if (execMode != Constants.EXEC_MODE_LOGGING)
                {
                    // An exception from RunCommand reaches the catch, so the action is not saved
                    // and false is returned.
                    RunCommand(command);
                }

                actTemp.ExecStatus = VNAction.ExecutionStatus.Success;
                actTemp.ExecEnd = DateTime.Now;
                return actTemp.Save(actionsDB);

            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqUtilsNET.MqException.Wrap(ex));
                return false;
            } 
        }


        /// <summary>
        /// Breaks down command line arguments and sets up and executes the batch script
        /// </summary>
        /// <param name="commandLine">the full command script to be run with any, and all, arguments</param>
        public void RunCommand(string commandLine)
        {
            try
            {
                //Break the filepath off from the arguments string
                Regex fileRegex = new Regex("\\A\\s*\".*?\"", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                // A leading quoted path allows spaces. "\"my tool.bat\" -a" gives the file my
                // tool.bat once the quotes are trimmed, and the arguments " -a".
                var fileMatch = fileRegex.Match(commandLine);
                string fileName;
                string arguments;
                if (fileMatch.Success)
                {
                    fileName = fileMatch.Value.Trim();
                    arguments = commandLine.Substring(fileMatch.Length);
                }
                else
                {
                    // An unquoted command splits at the first space only, so "run.bat a b" gives
                    // run.bat and "a b". With no space the arguments are empty.
                    string[] splitCommandLine = commandLine.Split(new[] { ' ' }, 2);
                    fileName = splitCommandLine[0];
                    if (splitCommandLine.Length > 1)
                    {
                        arguments = splitCommandLine[1];
                    }
                    else
                    {
                        arguments = "";
                    }
                }


                MqEventLog.LogInformation("Calling exec on file " + fileName + " with args " + arguments);

                //Setup the process execution
                Process myProcess = new Process();
                myProcess.StartInfo.FileName = fileName.Trim('"');
                myProcess.StartInfo.Arguments = arguments;
                myProcess.StartInfo.CreateNoWindow = true;
                // UseShellExecute must be false for RedirectStandardOutput to be allowed.
                myProcess.StartInfo.UseShellExecute = false;
                myProcess.StartInfo.RedirectStandardOutput = true;
                myProcess.StartInfo.CreateNoWindow = true;
                myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                myProcess.Start();
                // Output is read asynchronously and the process is not awaited. Its exit code and
                // output do not affect the action status.
                myProcess.BeginOutputReadLine();

            }
            catch (Exception ex)
            {
                // Rethrows the logged exception so HandleRunCommand records a failure.
                throw MqEventLog.LogError(MqUtilsNET.MqException.Wrap(ex));
            }
        }
    }
}
