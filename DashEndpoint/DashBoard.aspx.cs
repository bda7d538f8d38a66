/*
 * Builds the dashboard page from the widget list in the user's preferences. On the first request
 * it may open a session from the UN and SG query values. DrawWidgets then loads each widget's user
 * control from its path and puts it in one of three column placeholders, and GetContainerWidth
 * sums fixed widths for the columns that received controls. On every unload, postbacks included,
 * open connections are closed through MqCenSession.
 */
using MqCenCore;
using MqDashBoard;
using MqUtilsNET;
using DashEndpoint.WidgetComponents;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace DashEndpoint
{
    public partial class DashBoard : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Session opening and drawing run only on the first request, not on postbacks.
                if (!this.Page.IsPostBack)
                {
                    //query string can contain user name and signature they will be used to open the session
                    //to be used with iframes so that session can be created if it was not already created for this user
                    if ((Request.QueryString["UN"] != null) && (Request.QueryString["SG"] != null))
                    {
                        //need open session for this call
                        MqCenSession sess = new MqCenSession();
                        // Runs only when both UN and SG are present; otherwise drawing goes ahead
                        // with whatever session already exists.
                        sess.OpenSession(Request.QueryString["UN"], Request.QueryString["SG"]);

                    }

                    DrawWidgets();

                }

            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so the page still renders with only the widgets
                // added before the failure.
                MqEventLog.LogError(ex);
            }
        }

        public void DrawWidgets()
        {
            // The provider name comes from application settings and must match a DashBoardProvider
            // member exactly, or Enum.Parse throws.
            IDashBoardPreferences p = DashBoardFactory.CreateDashBoardPreferences((DashBoardProvider)Enum.Parse(typeof(DashBoardProvider), Properties.Settings.Default.DashBoardPreferencesProvider));
            // When the stored settings string is empty, the configured default is saved first, so
            // a first-time user gets a default layout before installed widgets are read.
            if (p.GetSettingsString() == "")
            {
                p.SetSettingsString(Properties.Settings.Default.DashBoardDefaultSettingsString);
            }
            // Widgets are sorted by their integer Position element, so each column gets its
            // controls in Position order. OrderBy is stable, so equal positions keep document
            // order. A missing Position element makes the int cast throw.
            var userWidgets = p.GetInstalledWidgets().Descendants("UserWidget").OrderBy<XElement, int>(widget => (int)widget.Element("Position"));
            foreach (XElement widget in userWidgets)
            {
                string path = widget.Element("Path").Value;
                // TemplateWidget chooses the control type. Template widgets are cast to
                // WidgetUserControl and get their ID, titles, query, field and view values from
                // the XML, while others are added as plain user controls. Each element read here
                // must exist, or .Value throws.
                if ((bool)widget.Element("TemplateWidget"))
                {
                    WidgetUserControl wuc = (WidgetUserControl)Page.LoadControl(path);
                    wuc.WidgetID = widget.Element("ID").Value;
                    wuc.WidgetTitle = widget.Element("Title").Value;
                    wuc.WidgetSubTitle = widget.Element("SubTitle").Value;
                    wuc.WidgetQueryID = widget.Element("QueryID").Value;
                    wuc.WidgetSecondaryQueryID = widget.Element("SecondaryQueryID").Value;
                    wuc.WidgetFieldID = widget.Element("FieldID").Value;
                    wuc.WidgetViewID = widget.Element("ViewID").Value;
                    // Column is parsed from text; for example "2" places the control in phColumn2.
                    AddWidgetUserControlToColumn(wuc, int.Parse(widget.Element("Column").Value));
                }
                else
                {
                    UserControl ctrl = (UserControl)Page.LoadControl(path);
                    AddUserControlToColumn(ctrl, int.Parse(widget.Element("Column").Value));
                }
            }
        }

        /// <summary>
        /// Only columns 1 to 3 are handled; any other number, such as 0 or 4, drops the control
        /// without an error.
        /// </summary>
        public void AddUserControlToColumn(UserControl userControl, int Column)
        {
            if (Column == 1) { phColumn1.Controls.Add(userControl); }
            if (Column == 2) { phColumn2.Controls.Add(userControl); }
            if (Column == 3) { phColumn3.Controls.Add(userControl); }
        }


        /// <summary>
        /// Same column mapping as AddUserControlToColumn, taking the typed widget control.
        /// </summary>
        public void AddWidgetUserControlToColumn(WidgetUserControl userControl, int Column)
        {
            if (Column == 1) { phColumn1.Controls.Add(userControl); }
            if (Column == 2) { phColumn2.Controls.Add(userControl); }
            if (Column == 3) { phColumn3.Controls.Add(userControl); }
        }

        /// <summary>
        /// Adds a fixed width for each placeholder holding at least one control, so the result
        /// depends on DrawWidgets having filled them earlier in the request. Example: widgets only
        /// in columns 1 and 3 give 500 + 370 = 870, and no widgets give 0.
        /// </summary>
        public int GetContainerWidth()
        {
            int totalWidth = 0;
            if (phColumn1.Controls.Count > 0)  //<--Check for widgets in each column
            {
                totalWidth += 500;  //<--This width MUST match CSS Column 1 width
            }
            if (phColumn2.Controls.Count > 0)
            {
                totalWidth += 370;  //<--This width MUST match CSS Column 2 width
            }
            if (phColumn3.Controls.Count > 0)
            {
                totalWidth += 370;  //<--This width MUST match CSS Column 3 width
            }
            return totalWidth;
        }


        protected override void OnUnload(EventArgs e)
        {
            // Runs after the base unload on every request, closing connections through a
            // MqCenSession created directly with new.
            base.OnUnload(e);
            //release the open census connections
            MqCenSession sess = new MqCenSession();
            sess.CloseAllConnections();
        }

    }
}
