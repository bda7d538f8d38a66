/*
 * Keeps the dashboard widget catalogue in an XML file under the web application and the user's
 * layout string in a browser cookie. GetInstalledWidgets reads the catalogue into a DataTable,
 * rebuilds the layout from the cookie, and returns each listed widget with its column and
 * position. With no cookie, the layout is empty and so is the result.
 */
using System.Data;
using System.Linq;
using System.Xml.Linq;
using System.Web;
using System.IO;

namespace MqDashBoard
{
	public class DashBoardPreferencesXML : IDashBoardPreferences
	{
		public XElement GetAvailableWidgets()
		{
            return XElement.Load(HttpContext.Current.Server.MapPath("VAMWidgets.xml"));
		}

		private DataTable XElementToDataTable(XElement element)
		{
			var ds = new DataSet();
			// ReadXml infers a schema from the XML. For a UserWidgets root holding UserWidget
			// children, Tables[0] holds one row per widget.
			ds.ReadXml(new StringReader(element.ToString()));
			return ds.Tables[0];
		}

		public XElement GetInstalledWidgets()
		{
			var widgetTable = XElementToDataTable(this.GetAvailableWidgets());

            XElement xmlData = new XElement("UserWidgets");
			DashBoardLayout oDBL = new DashBoardLayout(this.GetSettingsString());

            foreach (DataRow dr in widgetTable.Rows)
            {
                // Columns are read by position, so each widget's child elements in the file must
                // come in the order ID, Title, Height, Path, LibraryImage.
                int iWidgetID = int.Parse(dr[0].ToString());
                InstalledWidget iw = oDBL.InstalledWidgets.FirstOrDefault(n => n.WidgetID == iWidgetID);
                if (iw != null)
                {
                    var xmlItemElement = new XElement("UserWidget",
                                            new XElement("ID", dr[0]),
                                            new XElement("Title", dr[1]),
                                            new XElement("Height", dr[2]),
                                            new XElement("Path", dr[3]),
                                            new XElement("LibraryImage", dr[4]),
                                            new XElement("Column", iw.Column),
                                            new XElement("Position", iw.Position));
                    xmlData.Add(xmlItemElement);
                }
            }
            return xmlData;
		}

		public void SetSettingsString(string SettingsString)
		{
			HttpCookie oCookie = new HttpCookie("MqDashBoardXMLSettingsString", SettingsString);
			// The cookie is set to expire a year after it is written, so the layout outlasts the
			// browser session.
			oCookie.Expires = System.DateTime.Now.AddYears(1);
			HttpContext.Current.Response.Cookies.Add(oCookie);
		}

		public string GetSettingsString()
		{
			if(HttpContext.Current.Request.Cookies["MqDashBoardXMLSettingsString"] == null)
				return "";
			else
				return HttpContext.Current.Request.Cookies["MqDashBoardXMLSettingsString"].Value;
		}
	}
}
