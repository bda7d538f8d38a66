/*
 * Keeps the dashboard's widget catalogue and layout in Census. The widget list comes from a
 * security-filtered query, limited to the user's available views and view 0. The layout string is
 * stored per user as a user option. One active session, created in the constructor, is shared by
 * every method. GetInstalledWidgets keeps only the available widgets the saved layout mentions and
 * adds each one's column and position. It also adds query and view details used to render them.
 */
using System;
using System.Data;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using MqCenCore;
using MqUtilsNET;
using VNDBUtils;

namespace MqDashBoard
{
	public class DashBoardPreferencesCensus : IDashBoardPreferences
	{
		private MqCensusSessionCore _mqCensusSessionCore;
		/// <summary>
		/// The option ID under which each user's layout string is saved and read.
		/// </summary>
		private const int _DashBoardSettingsID = 115;

		public DashBoardPreferencesCensus()
		{
			_mqCensusSessionCore = new MqCensusSessionCore();
			_mqCensusSessionCore.UseActiveSession();
		}

		public XElement GetAvailableWidgets()
		{
			DataSet dataSet = GetAvailableWidgetsDataSet();

			XElement xmlData = new XElement("UserWidgets");

			foreach(DataRow dr in dataSet.Tables[0].Rows)
			{
				var xmlItemElement = new XElement("UserWidget",
										new XElement("ID", dr["nID"]),
										new XElement("Title", dr["tTitle"]),
										new XElement("Height", dr["nHeight"]),
										new XElement("Path", dr["tPath"]),
										new XElement("LibraryImage", dr["tLibraryImage"]),
										new XElement("Description", dr["tDescription"]),
										new XElement("Optional", dr["bOptional"]));
				xmlData.Add(xmlItemElement);
			}
			return xmlData;
		}

		private DataSet GetAvailableWidgetsDataSet()
		{
			_mqCensusSessionCore.UseActiveSession();
			MqSecurityManager sMan = new MqSecurityManager(_mqCensusSessionCore);
			int iProjectID = 8;
			// Opens the base project for ID 8 so that the security SQL runs against the current
			// project.
			_mqCensusSessionCore.OpenProject(_mqCensusSessionCore.GetBaseProjectName(iProjectID));

			string SQL = sMan.GetAvailableObjectsSQL(MqSecurityManager.SecurityFeature.DashboardWidget);
			DataSet objDS = _mqCensusSessionCore.CurrentProject.ExecuteQuery(SQL);

			// Here we need to get a list of all available views, by ID.
			// Add 0 to this list, because the additional required 'view' is the base VAM website.
			MqViewsManager oVMan = new MqViewsManager(_mqCensusSessionCore);
			List<int> AvailableViewIDs = oVMan.GetAvailableViewIDs();
			AvailableViewIDs.Add(0);

			// With available views 4 and 9, the filter is "nViewID IN (4, 9, 0)". Rows for views
			// outside the list are dropped.
			string strFilterWhere = string.Format("nViewID IN ({0})", string.Join(", ", AvailableViewIDs.ToArray()));

			DataView oDV = new DataView(objDS.Tables[0]);

			oDV.RowFilter = strFilterWhere;
			MqEventLog.LogInformation("Widget RowFilter view string - " + strFilterWhere);

			DataSet returnData = new DataSet();
			// ToTable copies only the rows that pass the filter into a new table, which becomes
			// the first table of the returned DataSet.
			returnData.Tables.Add(oDV.ToTable());

			return returnData;
		}

		public XElement GetInstalledWidgets()
		{
			DataSet dataSet = GetAvailableWidgetsDataSet();

			XElement xmlData = new XElement("UserWidgets");
			DashBoardLayout oDBL = new DashBoardLayout(GetSettingsString());

			foreach(DataRow dr in dataSet.Tables[0].Rows)
			{
				// The first column is taken as the widget ID and matched against the layout. A
				// widget that is available but not in the saved layout is left out.
				int iWidgetID = int.Parse(dr[0].ToString());
				InstalledWidget iw = oDBL.InstalledWidgets.FirstOrDefault(n => n.WidgetID == iWidgetID);
				if(iw != null)
				{
					var xmlItemElement = new XElement("UserWidget",
											new XElement("ID", dr["nID"]),
											new XElement("Title", dr["tTitle"]),
											new XElement("Height", dr["nHeight"]),
											new XElement("Path", dr["tPath"]),
											new XElement("LibraryImage", dr["tLibraryImage"]),
											new XElement("Column", iw.Column),
											new XElement("Position", iw.Position),
											new XElement("TemplateWidget", dr["bTemplateWidget"]),
											new XElement("SubTitle", dr["tSubTitle"]),
											new XElement("QueryID", dr["nQueryID"]),
											new XElement("SecondaryQueryID", dr.IsNull("nSecondaryQueryID") ? 0 : dr["nSecondaryQueryID"]),
											new XElement("FieldID", dr["nFieldID"]),
											new XElement("ViewID", dr["nViewID"]));
					xmlData.Add(xmlItemElement);
				}
			}
            return xmlData;
		}

        private string GetProjectNameContainingView(string ViewID)
        {
            MqViewsManager oVMan = new MqViewsManager(_mqCensusSessionCore);
            // A blank ID or 0 both give "", so callers get a string instead of an exception.
            if (string.IsNullOrWhiteSpace(ViewID))
                return "";

            int iViewID = int.Parse(ViewID);
            if (iViewID == 0)
                return "";

            return oVMan.GetProjectNameContainingView(iViewID);
        }

        private string GetViewURL(string ViewID)
        {
            MqViewsManager oVMan = new MqViewsManager(_mqCensusSessionCore);
            if (string.IsNullOrWhiteSpace(ViewID))
                return "";

            int iViewID = int.Parse(ViewID);
            if (iViewID == 0)
                return "";

            return oVMan.GetViewURL(iViewID);
        }


		public void SetSettingsString(string DashSettingsString)
		{
			MqUserOptions mOptions = new MqUserOptions(_mqCensusSessionCore);
			// The user ID is looked up from the session's user name in the users data store.
			// Settings are therefore per user, not per session.
			long iUserID = VNUser.GetUserID(_mqCensusSessionCore.GetUserName(), _mqCensusSessionCore.DataStore(VNDataStore.DataStoreType.USERS));

			mOptions.SaveSettingValue(_DashBoardSettingsID, iUserID, DashSettingsString);
		}

		public string GetSettingsString()
		{
			MqUserOptions mOptions = new MqUserOptions(_mqCensusSessionCore);
			long iUserID = VNUser.GetUserID(_mqCensusSessionCore.GetUserName(), _mqCensusSessionCore.DataStore(VNDataStore.DataStoreType.USERS));

			// Trim removes surrounding whitespace before the string reaches
			// PopulateFromSettingsString.
			return mOptions.GetSettingValue(_DashBoardSettingsID, iUserID).Trim();
		}

	}
}
