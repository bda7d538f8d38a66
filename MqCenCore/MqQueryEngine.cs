/*
 * Runs one saved query of a project. Its tblQueries row supplies a WHERE clause, which is appended
 * to a FROM on the project's main table, and the style picks the SELECT placed in front. Count and
 * SubTotal build their DataSet by hand, while Normal returns the data store's own DataSet. Errors
 * from any step are logged and rethrown wrapped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    public enum QueryStyle
    {
        Normal,
        Count,
        SubTotal
    }

    /// <summary>
    /// Runs the saved queries of a project (rows of tblQueries in the system database: a WHERE clause on the project's
    /// main table and the fields it shows). Count answers one Int32 cell, SubTotal a row of group value and count per
    /// value of the group-by field, Normal the records with the query's fields.
    /// </summary>
    public class MqQueryEngine
    {
        private readonly MqCensusSessionCore _session;
        private readonly VNProject _project;

        public MqQueryEngine(MqCensusSessionCore session, VNProject project)
        {
            _session = session;
            _project = project;
        }

        public DataSet GetQueryDataSet(int queryID, int[] fieldIDs, QueryStyle style)
        {
            try
            {
                // The query must belong to this project; Rows[0] throws when no row matches, and
                // the catch below logs and rethrows that error.
                DataRow query = _session.DataStore(VNDataStore.DataStoreType.Shared_CoreTables).ExecuteQuery(
                    "SELECT * FROM [tblQueries] WHERE [nID] = " + queryID + " AND [nProjectID] = " + _project.ID).Tables[0].Rows[0];
                // An empty tWhere gives " FROM [main table]"; tWhere "Status = 2" gives " FROM
                // [main table] WHERE Status = 2".
                string from = " FROM [" + _project.MainDataTable + "]" + (MqCenUtils.IfNull(query["tWhere"]) == "" ? "" : " WHERE " + query["tWhere"]);
                VNDataStore data = _project.DataStore(VNDataStore.DataStoreType.vnPrimaryData);
                DataSet result = new DataSet();
                switch (style)
                {
                    case QueryStyle.Count:
                        result.Tables.Add().Columns.Add("Count", typeof(int));
                        result.Tables[0].Rows.Add(MqCenUtils.IfNullL(data.ExecuteScalar("SELECT COUNT(*)" + from)));
                        return result;
                    case QueryStyle.SubTotal:
                        // Only the first field ID is used, as the group-by field.
                        Field field = _project.Fields.GetField(fieldIDs[0]);
                        // A choice table's nID-to-tName pairs let stored IDs be shown as names;
                        // duplicate nIDs would make ToDictionary throw.
                        Dictionary<string, string> names = field.ChoiceTable == "" ? new Dictionary<string, string>()
                            : _project.DataStore(field.ChoiceTable_DSType).ExecuteQuery("SELECT [nID], [tName] FROM [" + field.ChoiceTable + "]").Tables[0]
                                .Rows.Cast<DataRow>().ToDictionary(r => MqCenUtils.IfNull(r[0]), r => MqCenUtils.IfNull(r[1]));
                        DataTable groups = result.Tables.Add();
                        groups.Columns.Add(field.Name, typeof(string));
                        groups.Columns.Add("Count", typeof(int));
                        foreach (DataRow row in data.ExecuteQuery("SELECT [" + field.Name + "], COUNT(*)" + from + " GROUP BY [" + field.Name + "]").Tables[0].Rows)
                        {
                            string value = MqCenUtils.IfNull(row[0]);
                            // A value without a name is shown as stored; with choice 4 named
                            // "Laptop", group 4 shows "Laptop" and its count.
                            groups.Rows.Add(names.ContainsKey(value) ? names[value] : value, MqCenUtils.IfNullL(row[1]));
                        }
                        return result;
                    default:
                        // When every passed ID is 0, or none is passed, the query's own
                        // comma-separated tFields are used, e.g. "3,7" selects fields 3 and 7; a
                        // non-numeric entry makes int.Parse throw.
                        IEnumerable<int> shown = fieldIDs.Any(id => id != 0) ? fieldIDs : MqCenUtils.IfNull(query["tFields"]).Split(',').Select(int.Parse);
                        return data.ExecuteQuery("SELECT " + string.Join(", ", shown.Select(id => "[" + _project.Fields.GetField(id).Name + "]")) + from);
                }
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }
}
