/*
 * Holds a dashboard's widget placement as a list of (widget, column, position, height) entries
 * spread across ColumnCount columns, three by default. It converts the placement to and from a
 * settings string such as "column1=3,5&column2=&column3=7". The string stores only order, so
 * heights read back from it are 0 until AddWidgets refreshes them. AddWidgets fills the shortest
 * column first and pins widget 1 to the top of column 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace MqDashBoard
{
	public class InstalledWidget
	{
		public int WidgetID { get; set; }
		public int Column { get; set; }
		public int Position { get; set; }
		public int Height { get; set; }

		public InstalledWidget()
		{ }

		/// <summary>
		/// Height defaults to 0, which adds nothing to a column's total when AddWidgets picks the
		/// shortest column.
		/// </summary>
		public InstalledWidget(int WidgetID, int Column, int Position, int Height = 0)
		{
			this.WidgetID = WidgetID;
			this.Column = Column;
			this.Position = Position;
			this.Height = Height;
		}
	}

	public class DashBoardLayout
	{
		private int _ColumnCount;
		public int ColumnCount
		{
			get { return _ColumnCount; }
			set { _ColumnCount = value; }
		}
		public List<InstalledWidget> InstalledWidgets { get; set; }

		public DashBoardLayout()
		{
			ColumnCount = 3;
			// The list is created before any parse, so PopulateFromSettingsString can append to
			// it.
			Clear();
		}

		public DashBoardLayout(string SettingsString)
		{
			ColumnCount = 3;
			Clear();
			PopulateFromSettingsString(SettingsString);
		}

		public void Clear()
		{
			InstalledWidgets = new List<InstalledWidget>();
		}

		public void RemoveWidgets(string WidgetIDs)
		{
			// Takes comma-separated IDs and drops empty entries, so "3,,5," becomes 3 and 5.
			// Non-numeric text makes int.Parse throw.
			string[] oStr = WidgetIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			RemoveWidgets(oStr.Select(x => int.Parse(x)).ToList());
		}

		public void RemoveWidgets(List<int> WidgetIDs)
		{
			foreach(int widgetID in WidgetIDs)
			{
				// RemoveAll drops every entry with the ID, so duplicates go too. IDs that are not
				// installed are ignored.
				InstalledWidgets.RemoveAll(w => w.WidgetID == widgetID);
			}
		}

		public void AddWidgets(string WidgetIDs, XElement AvailableWidgets)
		{
			string[] oStr = WidgetIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			AddWidgets(oStr.Select(x => int.Parse(x)).ToList(), AvailableWidgets);
		}

		public void AddWidgets(List<int> WidgetIDs, XElement AvailableWidgets)
		{
			//Ensure existing widgets have latest heights. Height can change if fed from a Census query.
			foreach(InstalledWidget installedWidget in this.InstalledWidgets)
			{
				// Every ID to be added must appear exactly once among the UserWidget elements:
				// SingleOrDefault throws on duplicates, and a missing one leaves eUserWidget null
				// at the Height read.
				XElement eUserWidget = AvailableWidgets.Descendants("UserWidget").SingleOrDefault(w => int.Parse(w.Element("ID").Value) == installedWidget.WidgetID);
				if(eUserWidget != null)
					installedWidget.Height = int.Parse(eUserWidget.Element("Height").Value);
			}

			//Make sure radial widget is always in column 1
			if(WidgetIDs.Contains(1))
			{
				XElement eUserWidget = AvailableWidgets.Descendants("UserWidget").SingleOrDefault(w => int.Parse(w.Element("ID").Value) == 1);
				// Position 0 sorts before the 1-based positions used elsewhere, so this widget is
				// first in column 1. Removing it from the caller's list stops the loop below from
				// placing it again.
				InstalledWidgets.Add(new InstalledWidget(1, 1, 0, int.Parse(eUserWidget.Element("Height").Value)));
				WidgetIDs.Remove(1);
			}


			foreach(int widgetID in WidgetIDs)
			{
				XElement eUserWidget = AvailableWidgets.Descendants("UserWidget").SingleOrDefault(w => int.Parse(w.Element("ID").Value) == widgetID);

				Dictionary<int, int> dColumnHeights = new Dictionary<int, int>();
				for(int iColumnID = 1; iColumnID <= this.ColumnCount; iColumnID++)
				{
					int iColumnHeight = this.InstalledWidgets.Where(c => c.Column == iColumnID).Sum(c => c.Height);
					dColumnHeights.Add(iColumnID, iColumnHeight);
				}

				// Picks the column with the smallest summed height. With totals of 300, 100 and
				// 250, the widget goes to column 2. Its position is one more than the number of
				// widgets already there.
				int iShortestColumnID = dColumnHeights.OrderBy(c => c.Value).FirstOrDefault().Key;
				int iPosition = this.InstalledWidgets.Where(c => c.Column == iShortestColumnID).Count() + 1;
				InstalledWidgets.Add(new InstalledWidget(widgetID, iShortestColumnID, iPosition, int.Parse(eUserWidget.Element("Height").Value)));
			}
		}

		public string GetSettingsString()
		{
			string SettingsString = "";

			for(int iColumnID = 1; iColumnID <= this.ColumnCount; iColumnID++)
			{
				if(iColumnID > 1)
					SettingsString += "&";

				SettingsString += "column" + iColumnID + "=";

				var iwList = InstalledWidgets.Where(w => w.Column == iColumnID).OrderBy(w => w.Position);
				int iCount = 0;
				foreach(InstalledWidget iw in iwList)
				{
					iCount++;
					SettingsString += iw.WidgetID;

					// A comma is added after every ID except the last in the column. An empty
					// column still writes "columnN=".
					if(iCount != iwList.Count())
						SettingsString += ",";
				}
			}

			return SettingsString;
		}

		public void PopulateFromSettingsString(string SettingsString)
		{
			string[] oStr = SettingsString.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);

			foreach(string s in oStr)
			{
				int iPos = s.LastIndexOf("=");
				if(iPos >= 0)
				{
					string WidgetIDs = s.Substring(iPos + 1);
					// The column number is the single character just before '='. "column3=7" gives
					// 3, but a column number of two or more digits would give only its last digit.
					int iColumnID = int.Parse(s.Substring(iPos - 1, 1));

					string[] oSubStr = WidgetIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					// Positions restart at 1 for each column, in the order the IDs are listed.
					int iWidgetPos = 1;
					foreach(string sub in oSubStr)
					{
						InstalledWidget iw = new InstalledWidget();
						iw.WidgetID = int.Parse(sub);
						iw.Column = iColumnID;
						iw.Position = iWidgetPos;
						InstalledWidgets.Add(iw);
						iWidgetPos++;
					}
				}
			}
		}
	}
}
