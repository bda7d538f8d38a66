/*
 * Serves dashboard data from SQL databases through OLE DB. For each project,
 * SQLProjectProviders.xml supplies a connection string and a provider type. The query text comes
 * from CustomQueries.xml, picked by query ID and that provider type. Both files are found with
 * MapPath on the current HTTP request and reloaded on every call. Results go through
 * DashBoardQueryHelper, so only one- or two-column rows produce Items. Percentage and grouped
 * queries are not provided here.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Data;
using SqlServer.OleDb;
using System.Web;

namespace MqDashBoard
{
	public class DashBoardDataProviderSQL : IDashBoardDataProvider
	{
		public XElement GetPercentage(string TotalProjectName, Int32 TotalQueryID, string SubsetProjectName, Int32 SubsetQueryID)
		{
			throw new System.NotImplementedException();
		}

		public XElement GetCountGroupBy(string ProjectName, Int32 QueryID, Int32 GroupByFieldID)
		{
			throw new System.NotImplementedException();
		}

		public XElement GetCountGroupByTop(string ProjectName, Int32 QueryID, Int32 GroupByFieldID, Int32 TopRecordsLimit, bool ShowOtherColumn)
		{
			throw new System.NotImplementedException();
		}

		public XElement GetCount(string ProjectName, Int32 QueryID)
		{
			// A count needs no separate handling: the custom SQL itself is expected to return the
			// count, so it runs like any other query.
			return this.GetData(ProjectName, QueryID);
		}

		public XElement GetData(string ProjectName, Int32 QueryID)
		{
			// Each of these lookups loads the provider file separately, so one GetData call reads
			// SQLProjectProviders.xml twice.
			var ConnectionString = GetConnectionString(ProjectName);
			var SQLQuery = GetCustomQuerySQL(ProjectName, QueryID);

			var results = ExecuteQuery(ConnectionString, SQLQuery);
			return DashBoardQueryHelper.GetXMLFromDataSet(results);
		}

		private string GetCustomQuerySQL(string ProjectName, Int32 QueryID)
		{
			string sQueryID = QueryID.ToString();
			string sProviderType = GetProviderType(ProjectName);

			// MapPath resolves the relative file name against the current request, so this needs a
			// live HttpContext.
			XElement oCustomQueryData = XElement.Load(System.Web.HttpContext.Current.Server.MapPath("CustomQueries.xml"));
			var projectsIQuery = from query in oCustomQueryData.Elements("Query")
								 where query.Element("ID").Value == sQueryID
								 select query;

			// The Query element's child named after the provider type holds that provider's SQL.
			// If no Query has a matching ID, the result is null.
			return (from query in projectsIQuery
					select query.Element(sProviderType).Value).FirstOrDefault();
		}

		private string GetProviderType(string ProjectName)
		{
			XElement oSQLProjectProviderData = XElement.Load(HttpContext.Current.Server.MapPath("SQLProjectProviders.xml"));
			var projectsIQuery = from query in oSQLProjectProviderData.Elements("Project")
								 where query.Element("Name").Value == ProjectName
								 select query;

			// Returns null when no Project element has the given Name.
			return (from query in projectsIQuery
					select query.Element("ProviderType").Value).FirstOrDefault();
		}

		private string GetConnectionString(string ProjectName)
		{
			XElement oSQLProjectProviderData = XElement.Load(HttpContext.Current.Server.MapPath("SQLProjectProviders.xml"));
			var projectsIQuery = from query in oSQLProjectProviderData.Elements("Project")
								 where query.Element("Name").Value == ProjectName
								 select query;

			return (from query in projectsIQuery
					select query.Element("ConnectionString").Value).FirstOrDefault();
		}

		private object ExecuteScalar(string ConnectionString, string SQLQuery)
		{
			OleDbConnection dbConnection = new OleDbConnection(ConnectionString);
			try
			{
				OleDbDataAdapter da = new OleDbDataAdapter(SQLQuery, dbConnection);
				dbConnection.Open();
				OleDbCommand dbCommand = new OleDbCommand(SQLQuery, dbConnection);
				return dbCommand.ExecuteScalar();
			}

			finally
			{
				dbConnection.Close();
			}
		}

		private DataSet ExecuteQuery(string ConnectionString, string SQLQuery)
		{
			OleDbConnection dbConnection = new OleDbConnection(ConnectionString);
			// Fill runs the SQL through the adapter and adds the result as the first table of the
			// new DataSet.
			OleDbDataAdapter da = new OleDbDataAdapter(SQLQuery, dbConnection);
			DataSet ds = new DataSet();
			da.Fill(ds);
			return ds;
		}
	}
}
