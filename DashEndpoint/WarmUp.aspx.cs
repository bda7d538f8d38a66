/*
 * Logs a warm-up entry and writes back the Windows identity the request runs under, showing which
 * account serves the dashboard.
 */
using System;
using System.Configuration.Assemblies;
using System.Security.Principal;
using MqUtilsNET;

namespace DashEndpoint
{
    public partial class WarmUp : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MqEventLog.LogError("WarmUp.aspx initiated");
            String accountName = WindowsIdentity.GetCurrent().Name;
            Response.Write("Dashboard running as " + accountName);
        }
    }
}
