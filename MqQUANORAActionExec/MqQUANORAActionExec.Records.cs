/*
 * Writes single fields of employee and resource records. Each change goes through UpdateRecord,
 * which opens the project by ID and calls Update on its record manager with the field string.
 */
using System;
using MqCenX20;
using MqUtilsNET;

namespace MqQUANORAActionExec
{
    public partial class MqQUANORAActionExec
    {
        private void SetResourceStatus(int resourceID, int status, MqCenX20.IMqCenApp cenApp)
        {
            // Errors are logged and swallowed, so the caller's run goes on even if the status is
            // not written.
            try
            {
                MqEventLog.LogInformation("SetResourceStatus " + resourceID + "=" + status, MqEventLog.EventLogLevel.MEDIUM);
                UpdateRecord(RESOURCE_PROJECT_ID, resourceID, "Status=" + status, cenApp);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        private void SetEmployeeTerminated(int employeeID, MqCenX20.IMqCenApp cenApp)
        {
            try
            {
                // Empties tEmail and tName in the same update that sets the status to TERMINATED.
                UpdateRecord(USERS_PROJECT_ID, employeeID, "tEmail=;tName=;Employment_Status=" + (int)MqCenUtils.EmploymentStatus.TERMINATED, cenApp);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        internal static bool UpdateRecord(int projectID, int recordID, string recordInformation, MqCenX20.IMqCenApp cenApp)
        {
            // OpenProject takes the project by ref as an object, so the ID is boxed first.
            object project = projectID;
            bool serverFiles = false;
            // With urlDecode false, the field values are stored exactly as given. The result of
            // Update is returned.
            bool urlDecode = false;
            return cenApp.OpenProject(ref project, ref serverFiles).Record.Update(ref recordInformation, ref recordID, ref urlDecode);
        }
    }
}
