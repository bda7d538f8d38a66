/*
 * Sets an employee's Employment_Status to ACTIVE in the users project through the shared
 * UpdateRecord helper.
 */
using MqCenX20;
using MqUtilsNET;

namespace MqQUANORAActionExec
{
    partial class MqApproval
    {
        private const int USERS_PROJECT_ID = 8;

        private void SetEmployeeActive(int employeeID, IMqCenApp cenApp)
        {
            MqQUANORAActionExec.UpdateRecord(USERS_PROJECT_ID, employeeID, "Employment_Status=" + (int)MqCenUtils.EmploymentStatus.ACTIVE, cenApp);
        }
    }
}
