/*
 * Answers dashboard data requests by running stored Census queries and reshaping the results into
 * a <Data> element of <Item> children. Each public method first resolves a "VIEWID<n>" name to the
 * project that holds that view. It then opens the project on the active session and builds a query
 * engine for it. The engine's DataSet goes through DashBoardQueryHelper, or is built into XML
 * directly. The project is closed in a finally block, so it is released even when the query
 * throws.
 */
using System;
using System.Data;
using System.Xml.Linq;
using System.Linq;
using MqCenCore;
using MqUtilsNET;

namespace MqDashBoard
{
	public class DashBoardDataProviderCensus : IDashBoardDataProvider
	{
		public XElement GetPercentage(string TotalProjectName, Int32 TotalQueryID, string SubsetProjectName, Int32 SubsetQueryID)
		{
			// Both names are resolved before any project is opened, because GetProjectName creates
			// its own session on the active session.
			TotalProjectName = this.GetProjectName(TotalProjectName);
			SubsetProjectName = this.GetProjectName(SubsetProjectName);

			// Create session object for accessing Census
			// and retrieving details about the total records
			MqCensusSessionCore oVoyCensus = new MqCensusSessionCore();
			oVoyCensus.UseActiveSession();

			// OpenProject sits outside the try, so if opening fails there is nothing for the
			// finally to close.
			oVoyCensus.OpenProject(TotalProjectName);
			int iTotalRecords, iSubsetRecords;
			try
			{
				MqQueryEngine oQueryEngine = new MqQueryEngine(oVoyCensus, oVoyCensus.CurrentProject);

				// A Count query returns one cell. The single-element array passes field ID 0.
				iTotalRecords = (int)oQueryEngine.GetQueryDataSet(TotalQueryID, new int[1], QueryStyle.Count).Tables[0].Rows[0][0];
				// The total project is closed before the subset project is opened, because the
				// session holds one current project at a time. The finally then closes whichever
				// project is still open.
				oVoyCensus.CloseProject();

				oVoyCensus.OpenProject(SubsetProjectName);
				oQueryEngine = new MqQueryEngine(oVoyCensus, oVoyCensus.CurrentProject);

				iSubsetRecords = (int)oQueryEngine.GetQueryDataSet(SubsetQueryID, new int[1], QueryStyle.Count).Tables[0].Rows[0][0];
			}
			finally
			{
				oVoyCensus.CloseProject();
			}

			var percentage = 0;
			// A zero total leaves the percentage at 0 rather than dividing by zero.
			if(iTotalRecords != 0)
			{
				// Decimal.Divide avoids integer division. For example, 37 of 120 gives 0.30833…,
				// times 100 is 30.83, which rounds to 31. Math.Round on a decimal rounds midpoints
				// to even, so 12.5 becomes 12.
				percentage = (int)Math.Round(Decimal.Divide(iSubsetRecords, iTotalRecords) * 100);
			}

			var xmlDataElement = new XElement("Data");

			var xmlItemElement = new XElement("Item",
				new XElement("Value", percentage));

			xmlDataElement.Add(xmlItemElement);

			return xmlDataElement;
		}

		public XElement GetCountGroupByTop(string ProjectName, Int32 queryID, Int32 groupByFieldID, Int32 TopRecordsLimit, bool ShowOtherColumn)
		{
			ProjectName = GetProjectName(ProjectName);

			MqCensusSessionCore oVoyCensus = new MqCensusSessionCore();
			oVoyCensus.UseActiveSession();

			oVoyCensus.OpenProject(ProjectName);
			DataSet dataset;
			try
			{
				MqQueryEngine oQueryEngine = new MqQueryEngine(oVoyCensus, oVoyCensus.CurrentProject);
				var FieldIDs = new int[] { groupByFieldID };
				// A SubTotal query grouped on one field gives rows of field value and count.
				// GetXMLFromDataSet turns these into Items with Value and Field.
				dataset = oQueryEngine.GetQueryDataSet(queryID, FieldIDs, QueryStyle.SubTotal);
			}
			finally
			{
				oVoyCensus.CloseProject();
			}

			XElement XMLData = DashBoardQueryHelper.GetXMLFromDataSet(dataset);
			// A limit of 0, or a result with no more Items than the limit, returns the grouped
			// data unchanged.
			if(TopRecordsLimit != 0)
			{
				int iCount = XMLData.Descendants("Item").Count();
				int iOtherCount = 0;


				if(iCount > TopRecordsLimit)
				{
					XElement xmlDataElement = new XElement("Data");

					// With counts 50, 30, 10, 5 and 5 and a limit of 3, the output is 50, 30 and
					// 10. If ShowOtherColumn is set, an "Other" item of 10 follows. The (int) cast
					// parses each Value's text.
					var orderedXmlElements = XMLData.Descendants("Item").OrderByDescending(item => (int)item.Element("Value"));

					foreach(XElement xe in orderedXmlElements.Take(TopRecordsLimit))
					{
						var xmlItemElement = new XElement("Item",
										   new XElement("Value", (int)xe.Element("Value")),
										   new XElement("Field", xe.Element("Field").Value));
						xmlDataElement.Add(xmlItemElement);
					}

					if(ShowOtherColumn)
					{
						iOtherCount = orderedXmlElements.Skip(TopRecordsLimit).Sum(n => (int)n.Element("Value"));

						var xmlItemElement = new XElement("Item",
										   new XElement("Value", iOtherCount),
										   new XElement("Field", "Other"));
						xmlDataElement.Add(xmlItemElement);
					}

					return xmlDataElement;
				}
			}

			return XMLData;
		}

		public XElement GetCountGroupBy(string ProjectName, Int32 QueryID, Int32 GroupByFieldID)
		{
			ProjectName = GetProjectName(ProjectName);

			// A limit of 0 makes GetCountGroupByTop return every group unfiltered.
			return GetCountGroupByTop(ProjectName, QueryID, GroupByFieldID, 0, false);
		}

		public XElement GetData(string ProjectName, Int32 QueryID)
		{
			ProjectName = GetProjectName(ProjectName);

			// A single field ID of 0 is passed, the same as the new int[1] used in GetPercentage.
			var FieldIDs = new int[1] { 0 };

			MqCensusSessionCore oVoyCensus = new MqCensusSessionCore();

			oVoyCensus.UseActiveSession();

			oVoyCensus.OpenProject(ProjectName);
			try
			{
				MqQueryEngine oQueryEngine = new MqQueryEngine(oVoyCensus, oVoyCensus.CurrentProject);

				var dataSet = oQueryEngine.GetQueryDataSet(QueryID, FieldIDs, QueryStyle.Normal);

				return DashBoardQueryHelper.GetXMLFromDataSet(dataSet);
			}
			finally
			{
				oVoyCensus.CloseProject();
			}
		}

		public XElement GetCount(string ProjectName, Int32 QueryID)
		{
			ProjectName = GetProjectName(ProjectName);

			var FieldIDs = new int[1] { 0 };

			MqCensusSessionCore oVoyCensus = new MqCensusSessionCore();

			oVoyCensus.UseActiveSession();

			oVoyCensus.OpenProject(ProjectName);
			try
			{
				MqQueryEngine oQueryEngine = new MqQueryEngine(oVoyCensus, oVoyCensus.CurrentProject);

				var dataSet = oQueryEngine.GetQueryDataSet(QueryID, FieldIDs, QueryStyle.Count);

				return DashBoardQueryHelper.GetXMLFromDataSet(dataSet);
			}
			finally
			{
				oVoyCensus.CloseProject();
			}
		}

		private string GetProjectName(string ProjectName)
		{
            // The prefix test is case-insensitive. For "ViewID12", the text after the first six
            // characters parses to 12, and the project containing view 12 is returned. A
            // non-numeric remainder makes int.Parse throw.
            if (ProjectName.ToUpper().StartsWith("VIEWID"))
            {
                MqCensusSessionCore oVoyCensus = new MqCensusSessionCore();
                oVoyCensus.UseActiveSession();
                int iViewID = int.Parse(ProjectName.Substring(6));
                MqViewsManager oVMan = new MqViewsManager(oVoyCensus);
                return oVMan.GetProjectNameContainingView(iViewID);
            }
            else
                return ProjectName;
		}
	}
}
