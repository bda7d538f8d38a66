/*
 * Exposes dashboard data and layout updates as session-enabled web methods. Each data call parses
 * its Provider argument into a DashBoardProvider, asks DashBoardFactory for a data provider and
 * returns that provider's XML unchanged. The two update methods instead use the provider named in
 * application settings, work through a DashBoardLayout and write its settings string back through
 * IDashBoardPreferences. Every method logs its entry at verbose level, and any exception is logged
 * and rethrown to the caller.
 */
using System;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Script.Services;
using MqCenCore;
using MqDashBoard;
using MqUtilsNET;

namespace DashEndpoint
{
    [WebService(Namespace = "http://fabrikam.example/webservices/dashboard/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class Dashboard : System.Web.Services.WebService
    {
        /// <summary>
        /// EnableSession gives each call the caller's ASP.NET session state, and ResponseFormat.Xml
        /// makes script clients receive XML rather than JSON. The total and the subset are each
        /// named by a project name and a query ID.
        /// </summary>
        [WebMethod(EnableSession=true)]
        [ScriptMethod(ResponseFormat = ResponseFormat.Xml)]
        public System.Xml.Linq.XElement GetPercentage(String Provider, String TotalProjectName, int TotalQueryID, String SubsetProjectName, int SubsetQueryID)
        {
            try
            {
                MqEventLog.LogInformation("Dashboard.asmx GetPercentage called", MqEventLog.EventLogLevel.Verbose);
                // Provider comes from the request and must name a DashBoardProvider member
                // exactly. An unknown name makes Enum.Parse throw ArgumentException, which the
                // catch logs and rethrows.
                IDashBoardDataProvider db = DashBoardFactory.CreateDashBoardDataProvider((DashBoardProvider)Enum.Parse(typeof(DashBoardProvider), Provider));
                return db.GetPercentage(TotalProjectName, TotalQueryID, SubsetProjectName, SubsetQueryID);
            }
            catch (Exception tex)
            {
                // Logged here, then rethrown so the caller still receives a fault.
                MqEventLog.LogError(tex, MqEventLog.EventLogLevel.Error);
                throw tex;
            }
    	}

        [WebMethod(EnableSession = true)]
        [ScriptMethod(ResponseFormat = ResponseFormat.Xml)]
        public System.Xml.Linq.XElement GetCountGroupBy(String Provider, String ProjectName, int QueryID, int GroupByFieldID)
        {
            try
            {
                MqEventLog.LogInformation("Dashboard.asmx GetCountGroupBy called", MqEventLog.EventLogLevel.Verbose);
                IDashBoardDataProvider db = DashBoardFactory.CreateDashBoardDataProvider((DashBoardProvider)Enum.Parse(typeof(DashBoardProvider), Provider));
                return db.GetCountGroupBy(ProjectName, QueryID, GroupByFieldID);
            }
            catch (Exception tex)
            {
                MqEventLog.LogError(tex, MqEventLog.EventLogLevel.Error);
                throw tex;
            }
        }

        [WebMethod(EnableSession = true)]
        [ScriptMethod(ResponseFormat = ResponseFormat.Xml)]
        public System.Xml.Linq.XElement GetCountGroupByTop(String Provider, String ProjectName, int QueryID, int GroupByFieldID, int TopRecordsLimit, bool ShowOtherColumn)
        {
            try
            {
                MqEventLog.LogInformation("Dashboard.asmx GetCountGroupByTop called", MqEventLog.EventLogLevel.Verbose);
                IDashBoardDataProvider db = DashBoardFactory.CreateDashBoardDataProvider((DashBoardProvider)Enum.Parse(typeof(DashBoardProvider), Provider));
                // TopRecordsLimit and ShowOtherColumn go straight to the provider; this method
                // does not check the limit's range.
                return db.GetCountGroupByTop(ProjectName, QueryID, GroupByFieldID, TopRecordsLimit, ShowOtherColumn);
            }
            catch (Exception tex)
            {
                MqEventLog.LogError(tex, MqEventLog.EventLogLevel.Error);
                throw tex;
            }
        }

        [WebMethod(EnableSession = true)]
        [ScriptMethod(ResponseFormat = ResponseFormat.Xml)]
        public System.Xml.Linq.XElement GetCount(String Provider, String ProjectName, int QueryID)
        {
            try
            {
                MqEventLog.LogInformation("Dashboard.asmx GetCount called", MqEventLog.EventLogLevel.Verbose);
                IDashBoardDataProvider db = DashBoardFactory.CreateDashBoardDataProvider((DashBoardProvider)Enum.Parse(typeof(DashBoardProvider), Provider));
                XElement retVal = db.GetCount(ProjectName, QueryID);
                // Unlike the other data methods, this one also writes the result XML to the
                // verbose log before returning it.
                MqEventLog.LogInformation(retVal.ToString(), MqEventLog.EventLogLevel.Verbose);
                return retVal;
            }
            catch (Exception tex)
            {
                // Uses LogError's default level rather than the explicit Error level the other
                // methods pass.
                MqEventLog.LogError(tex);
                throw tex;
            }
        }

        [WebMethod(EnableSession = true)]
        [ScriptMethod(ResponseFormat = ResponseFormat.Xml)]
        public System.Xml.Linq.XElement GetData(String Provider, String ProjectName, int QueryID)
        {
            try
            {
                MqEventLog.LogInformation("Dashboard.asmx GetData called", MqEventLog.EventLogLevel.Verbose);
                IDashBoardDataProvider db = DashBoardFactory.CreateDashBoardDataProvider((DashBoardProvider)Enum.Parse(typeof(DashBoardProvider), Provider));
                return db.GetData(ProjectName, QueryID);
            }
            catch (Exception tex)
            {
                MqEventLog.LogError(tex, MqEventLog.EventLogLevel.Error);
                throw tex;
            }
        }

        [WebMethod(EnableSession = true)]
        public void UpdateWidgets(String AddWidgetIDs, String RemoveWidgetIDs)
        {
            try
            {
                MqEventLog.LogInformation("Dashboard.asmx UpdateWidgets called", MqEventLog.EventLogLevel.Verbose);
                // The preferences provider comes from application settings here, not from a
                // request argument.
                IDashBoardPreferences p = DashBoardFactory.CreateDashBoardPreferences((DashBoardProvider)Enum.Parse(typeof(DashBoardProvider), Properties.Settings.Default.DashBoardPreferencesProvider));
                DashBoardLayout layout = new DashBoardLayout(p.GetSettingsString());
                // Removals run before additions, so the add step works on the already reduced
                // layout. Both ID lists are strings whose format DashBoardLayout parses.
                layout.RemoveWidgets(RemoveWidgetIDs);
                // Added IDs are resolved against the catalog of available widgets from the same
                // preferences provider.
                layout.AddWidgets(AddWidgetIDs, p.GetAvailableWidgets());
                // Nothing is stored unless both steps succeed; a failure leaves the saved settings
                // as they were.
                p.SetSettingsString(layout.GetSettingsString());
            }
            catch (Exception tex)
            {
                MqEventLog.LogError(tex, MqEventLog.EventLogLevel.Error);
                throw tex;
            }
        }

        [WebMethod(EnableSession = true)]
        public void UpdateWidgetLocations(String SettingsString)
        {
            try
            {
                MqEventLog.LogInformation("Dashboard.asmx UpdateWidgetLocations called", MqEventLog.EventLogLevel.Verbose);
                // The client's settings string is parsed and re-serialized by DashBoardLayout
                // before saving. The stored value is therefore the layout's own output, not the
                // raw input, and a parse error stops the save.
                DashBoardLayout layout = new DashBoardLayout(SettingsString);
                string newSettings = layout.GetSettingsString();
                IDashBoardPreferences p = DashBoardFactory.CreateDashBoardPreferences((DashBoardProvider)Enum.Parse(typeof(DashBoardProvider), Properties.Settings.Default.DashBoardPreferencesProvider));
                p.SetSettingsString(newSettings);
            }
            catch (Exception tex)
            {
                MqEventLog.LogError(tex, MqEventLog.EventLogLevel.Error);
                throw tex;
            }
        }
    }
}
