/*
 * Reads alias rows for a choice table from a companion table whose name is the choice table's name
 * plus "_Alias". MatchValue is the only member that does work; every other IDAC member throws
 * NotImplementedException. DataAccessChoiceTable calls it as a fallback when no row matches
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MqDBTools404;
using MqUtilsNET;

namespace VNDBUtils
{
    public class DataAccessAliasTable : IDAC<AliasTable>
    {
        const string NameColumn = "tName";
        const string ForeignIdColumn = "nId";

        private CMqDataStoreCollection _dataStoreCollection;
        private cenDataStoreType _cenDataStoreType;
        /// <summary>
        /// Base table name; "_Alias" is appended to it in MatchValue.
        /// </summary>
        private string _TableName;

        public VNDataStore VNDataStore { get; set; }

        public SQLStatementBuilder QueryHelper { get; set; }

        public AliasTable Data { get; set; }
        

        public DataAccessAliasTable(VNDataStore vNDataStore, string tableName)
        {
            this.QueryHelper = new SQLStatementBuilder();
            this.VNDataStore = vNDataStore;
            _TableName = tableName;
        }
        
        public void Delete()
        {
            throw new NotImplementedException();
        }

        public AliasTable FindEntityById(int id)
        {
            throw new NotImplementedException();
        }

        public int Insert()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Exact-match lookup on queryField that maps nId and tName into AliasTable objects; it
        /// returns null rather than an empty list when no row matches, so callers must check for
        /// null.
        /// </summary>
        public IEnumerable<AliasTable> MatchValue(string queryField, string filter)
        {

            IList<AliasTable> result = new List<AliasTable>();
            try
            {                
                // The builder is replaced on every call, so QueryHelper afterwards holds the last
                // query.
                QueryHelper = new SQLStatementBuilder();
                QueryHelper.SelectAll(_TableName + "_Alias");
                QueryHelper.AddEqualCondition(queryField, filter);

                using (DataSet ds = this.VNDataStore.ExecuteQuery(QueryHelper.ToString()))
                {

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {

                            // nId is read as text and then converted, and tName as its string
                            // form.
                            result.Add(new AliasTable {Id = Convert.ToInt32(row[ForeignIdColumn].ToString()), Name = row[NameColumn].ToString() });
                        }
                    }
                    else
                    {
                        result = null;
                    }
                }


            }
            catch (Exception)
            {
                
                // Rethrows with the original stack trace, so errors reach the caller unchanged.
                throw;
            }

            return result;

        }

        public IEnumerable<AliasTable> Query(string queryField, string orderField, OrderDirection direction, int indexFrom, int count, string filter)
        {
            throw new NotImplementedException();
        }

        public void Update()
        {
            throw new NotImplementedException();
        }

    }
}
