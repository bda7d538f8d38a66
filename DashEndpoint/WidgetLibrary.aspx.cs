/*
 * Lists every available widget in a repeater, sorted by title, each with a button state. It reads
 * the stored layout to find installed widgets. Each available widget is then marked Required when
 * not optional, Remove when installed, or Add otherwise, by appending elements to the in-memory
 * XML; nothing is saved back. Connections are closed on every unload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

using MqDashBoard;

namespace DashEndpoint
{
    public partial class WidgetLibrary : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                IDashBoardPreferences p = DashBoardFactory.CreateDashBoardPreferences((DashBoardProvider)Enum.Parse(typeof(DashBoardProvider), Properties.Settings.Default.DashBoardPreferencesProvider));
                // Installed widgets come from parsing the stored settings string, not from
                // GetInstalledWidgets.
                List<InstalledWidget> dashBoardWidgets = (new MqDashBoard.DashBoardLayout(p.GetSettingsString())).InstalledWidgets;

                var avWidgets = p.GetAvailableWidgets();
                foreach (XElement ele in avWidgets.Descendants("UserWidget"))
                {
                    // IDs are compared as integers, so the XML ID must parse as an int. For
                    // example, ID 15 matches an installed widget whose WidgetID is 15 and gets
                    // buttonID ControlWidget15.
                    int iWidgetID = int.Parse(ele.Element("ID").Value);

                    InstalledWidget thisWidget = dashBoardWidgets.FirstOrDefault<MqDashBoard.InstalledWidget>(n => n.WidgetID == iWidgetID);
                    // Optional is checked first, so a required widget shows Required even when
                    // installed. Boolean.Parse accepts only true or false, ignoring case and
                    // surrounding whitespace, and throws on anything else.
                    if (!Boolean.Parse(ele.Element("Optional").Value))
                    {
                        ele.Add(new XElement("buttonClass", "libWidgetButtonDisabled"));
                        ele.Add(new XElement("buttonTitle", "Required"));
                        ele.Add(new XElement("Status", "Required"));
                        ele.Add(new XElement("buttonID", "ControlWidget" + ele.Element("ID").Value));
                    }
                    else if (thisWidget != null)
                    {
                        ele.Add(new XElement("buttonClass", "libWidgetButtonUninstall"));
                        ele.Add(new XElement("buttonTitle", "Remove"));
                        ele.Add(new XElement("Status", "Remove"));
                        ele.Add(new XElement("buttonID", "ControlWidget" + ele.Element("ID").Value));
                    }
                    else
                    {
                        ele.Add(new XElement("buttonClass", "libWidgetButtonInstall"));
                        ele.Add(new XElement("buttonTitle", "Add"));
                        ele.Add(new XElement("Status", "Add"));
                        ele.Add(new XElement("buttonID", "ControlWidget" + ele.Element("ID").Value));
                    }
                }
                // Sorting uses the default string comparer on Title. Every UserWidget must carry
                // all seven projected elements, or .Value throws.
                var binding = avWidgets.Descendants("UserWidget").OrderBy<XElement, string>(item => item.Element("Title").Value).Select(item => new {
                    Title = item.Element("Title").Value,
                    LibraryImage = item.Element("LibraryImage").Value,
                    Description = item.Element("Description").Value,
                    buttonClass = item.Element("buttonClass").Value,
                    buttonTitle = item.Element("buttonTitle").Value,
                    Status = item.Element("Status").Value,
                    buttonID = item.Element("buttonID").Value
                });

                        
                // ToList runs the query once, so the repeater binds to a fixed list.
                rptLibraryWidgets.DataSource = binding.ToList();
                rptLibraryWidgets.DataBind();
            }
        }

        protected override void OnUnload(EventArgs e)
        {
            // Connections are released after every request, postbacks included.
            base.OnUnload(e);
            //release the open census connections
            MqCenSession sess = new MqCenSession();
            sess.CloseAllConnections();
        }

    }
}
