/*
 * Reads choice values from one table through a VNDataStore. GetAll returns every row. Query adds
 * an optional LIKE filter and appends WhereConditions, then sorts and pages the rows in memory.
 * MatchValue does an exact match and, when nothing matches, falls back to the table's alias table.
 * QueryHelper is rebuilt on each read and afterwards holds the last query; the write members throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MqDBTools404;
using MqUtilsNET;

namespace VNDBUtils
{
    public class DataAccessChoiceTable: IDAC<IChoiceValue>
    {
        private CMqDataStoreCollection _dataStoreCollection;
        private cenDataStoreType _cenDataStoreType;
        private DataAccessAliasTable _dataAccessAliasTable;
        private string _tableName;
        
        public IChoiceValue Data { get; set; }
        
        public VNDataStore VNDataStore { get; set; }
        
        public SQLStatementBuilder QueryHelper { get; set; }

        /// <summary>
        /// Raw SQL text appended after the generated statement in Query and MatchValue, but not in
        /// GetAll.
        /// </summary>
        public string WhereConditions { get; set; }

        public DataAccessChoiceTable(VNDataStore vNDataStore, string tableName)
        {
            this.QueryHelper = new SQLStatementBuilder();
            this.VNDataStore = vNDataStore;
            // Alias lookups share this store and base table name, so they read tableName +
            // "_Alias".
            this._dataAccessAliasTable = new DataAccessAliasTable(vNDataStore, tableName);
            this._tableName = tableName;

        }

        public void Delete()
        {
            throw new NotImplementedException();
        }

        public IChoiceValue FindEntityById(int id)
        {
            throw new NotImplementedException();
        }

        public int Insert()
        {
            throw new NotImplementedException();
        }

        public void Update()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps every row using nID and tName, unlike Query and MatchValue, which read Short_Name
        /// for the name.
        /// </summary>
        public IEnumerable<IChoiceValue> GetAll()
        {
            List<IChoiceValue> result = new List<IChoiceValue>();
            QueryHelper = new SQLStatementBuilder();
            QueryHelper.SelectAll(_tableName);


            MqUtilsNET.MqEventLog.LogInformation("DataAccesChoiceTable.GetAll sql:" + QueryHelper.ToString(), MqUtilsNET.MqEventLog.EventLogLevel.Informational_Level7);

            using (DataSet ds = this.VNDataStore.ExecuteQuery(QueryHelper.ToString()))
            {

                MqUtilsNET.MqEventLog.LogInformation("DataAccesChoiceTable.GetAll Rows Count:" + ds.Tables[0].Rows.Count, MqUtilsNET.MqEventLog.EventLogLevel.Informational_Level7);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        
                        result.Add(new ChoiceValue()
                        {
                            ID = Convert.ToInt32(row[ChoiceValue.FLD_ID].ToString()),
                            Name = row[ChoiceValue.FLD_NAME].ToString()
                        });
                        
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The LIKE condition is added only for a non-empty filter; with no filter, all rows that
        /// pass WhereConditions are fetched.
        /// </summary>
        public IEnumerable<IChoiceValue> Query(string queryField, string orderField, OrderDirection direction, int indexFrom, int count, string filter)
        {
            List<IChoiceValue> result = new List<IChoiceValue>();

            QueryHelper = new SQLStatementBuilder();
            QueryHelper.SelectAll(_tableName);
            if (!string.IsNullOrEmpty(filter))
            {
                QueryHelper.AddLikeCondition(queryField, filter, false);
            }
            // Sort expression for DataTable.Select; orderField "tName" with Descending gives
            // "[tName] DESC", and an empty orderField leaves the rows unsorted.
            string sort = string.IsNullOrEmpty(orderField) ? "" : MqCenUtils.BracketString(orderField) + (direction == OrderDirection.Descending ? " DESC" : "");
            using (DataSet ds = this.VNDataStore.ExecuteQuery(QueryHelper.ToString() + " " + this.WhereConditions))
            {

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Paging happens after all rows are fetched: indexFrom 20 with count 10 yields
                    // rows 21 to 30, and a count of 0 or less takes everything after indexFrom.
                    foreach (DataRow row in ds.Tables[0].Select("", sort).Skip(indexFrom).Take(count > 0 ? count : int.MaxValue))
                    {
                        AddChoice(result, row);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Exact match on queryField; if no row matches, it looks the filter up in the alias
        /// table's tName column instead, whatever queryField was.
        /// </summary>
        public IEnumerable<IChoiceValue> MatchValue(string queryField, string filter)
        {
            IList<IChoiceValue> result = new List<IChoiceValue>();
            IEnumerable<AliasTable> aliasResult = new List<AliasTable>();

            QueryHelper = new SQLStatementBuilder();
            QueryHelper.SelectAll(_tableName);
            QueryHelper.AddEqualCondition(queryField, filter);


            
            MqEventLog.LogWarning("DB query MatchValue: " + QueryHelper.ToString(), MqEventLog.EventLogLevel.Informational_Level7);
            using (DataSet ds = this.VNDataStore.ExecuteQuery(QueryHelper.ToString() + " " + this.WhereConditions))
            {

                MqEventLog.LogWarning("MatchValue Rows Count: " + ds.Tables[0].Rows.Count, MqEventLog.EventLogLevel.Informational_Level7);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        AddChoice(result, row);
                    }
                }
                else
                {
                    // The alias lookup returns null when it finds nothing, which is why null is
                    // checked before counting.
                    aliasResult = _dataAccessAliasTable.MatchValue("tName", filter);
                    if (aliasResult != null && aliasResult.Count() > 0)
                    {
                        foreach (var value in aliasResult)
                        {
                            // Each alias becomes a choice carrying the alias name and the id it
                            // points to.
                            result.Add(new ChoiceValue() { ID = value.Id, Name = value.Name });
                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Reads nID and Short_Name; a table without a Short_Name column makes the DataRow indexer
        /// throw ArgumentException.
        /// </summary>
        static void AddChoice(IList<IChoiceValue> result, DataRow row)
        {
            result.Add(new ChoiceValue()
            {
                ID = MqCenUtils.IfNullL(row[ChoiceValue.FLD_ID]),
                Name = MqCenUtils.IfNull(row[ChoiceValue.FLD_SHORT_NAME])
            });
        }
    }
}
