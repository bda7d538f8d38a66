/*
 * Wraps one table name in one VNDataStore and answers schema and row questions with SQL built by
 * SQLStatementBuilder or by inline strings: does a column or the table exist, add a column, do
 * matching records exist, and what is a column's maximum. Most methods catch exceptions, log them
 * and return false or 0, so a failed query reads the same as "not found". ChoiceTable relies on
 * RecordExists and GetMax to avoid duplicate inserts and to number new rows.
 */
using System;
using System.Data;
using MqDBTools404;
using MqUtilsNET;

namespace VNDBUtils
{
    public class DBTable
    {
        VNDataStore _ds;
        string _tableName;

        /// <summary>
        /// ID column that the builder-based RecordExists overload selects.
        /// </summary>
        public const string DEFAULT_FLD_ID = ChoiceValue.FLD_ID;

        public DBTable(VNDataStore ds, string tableName)
        {
            this._ds = ds;
            this._tableName = tableName;
        }

        /// <summary>
        /// Asks for the column with a one-row limit and checks the result's column list; a null
        /// result, no tables, or a result without that column give false.
        /// </summary>
        public bool FieldExists(string fieldName)
        {
            var result = false;

            var sqlCol = new SQLStatementBuilder();
            sqlCol.Select(fieldName, this._tableName, 1);
            var ds = _ds.ExecuteQuery(sqlCol.ToString(), false);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Columns.Contains(fieldName))
            {
                result = true;
            }
            return result;
        }

        public bool Exists()
        {
            var result = false;
            try
            {
                // Looks the name up in information_schema.tables with quotes doubled; no schema is
                // filtered, so a table of that name in any schema counts.
                var sql = "SELECT case when exists((select * from information_schema.tables where table_name = '" + (this._tableName ?? "").Replace("'", "''") + "')) then 1 else 0 end";
                // The CASE yields an int, so the cast matches; any failure is logged and leaves
                // false.
                result = (int)this._ds.ExecuteScalar(sql) == 1;
            }
            catch (System.Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Builds the column clause for ALTER TABLE ADD; for example ("Title", Text, 50) gives "
        /// [Title] NVARCHAR (50)", and Boolean gets DEFAULT '0' NOT NULL so existing rows get a
        /// value.
        /// </summary>
        private string GetSQLFieldDefinition(string fieldName, DataType dataType, int dataSize)
        {
            var sqlType = DataTypeConverter.ConvertToSQLName(dataType, dataSize);
            if (dataType == DataType.Text || dataType == DataType.Password)
            {
                sqlType += " (" + dataSize + ")";
            }
            var not = "";
            if (dataType == DataType.Boolean)
            {
                not += " DEFAULT '0' ";
                not += " NOT NULL";
            }

            return " [" + fieldName.Replace("]", "]]") + "] " + sqlType + not;
        }

        /// <summary>
        /// Returns true when the column is added or already exists, and false for a null or empty
        /// name or after a logged error.
        /// </summary>
        public bool AddField(string fieldName, DataType dataType, int dataSize)
        {
            var result = false;

            try
            {
                if (!string.IsNullOrEmpty(fieldName))
                {

                    if (!this.FieldExists(fieldName))
                    {
                        var sql = "ALTER TABLE [" + (this._tableName ?? "").Replace("]", "]]") + "] ADD " + this.GetSQLFieldDefinition(fieldName, dataType, dataSize);
                        this._ds.ExecuteScalar(sql);
                        MqEventLog.LogInformation("DBTable.AddField, Field: [" + fieldName + "] added with: " + sql, MqEventLog.EventLogLevel.Informational_Level7);
                        result = true;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                MqEventLog.LogError("DBTable.AddField:" + ex);
            }
            return result;
        }

        /// <summary>
        /// Selects the column where it equals the id and compares the scalar back to the id; a null
        /// scalar means no row matched.
        /// </summary>
        public bool RecordExists(int idToSearch, string fieldNameToSearchIn)
        {
            bool result = false;

            try
            {
                var select = new SQLStatementBuilder();
                select.Select(fieldNameToSearchIn, this._tableName);
                select.AddEqualCondition(fieldNameToSearchIn, idToSearch);
                var foundID = this._ds.ExecuteScalar(select);
                if (foundID != null && Convert.ToInt32(foundID) == idToSearch)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }

            return result;
        }

        /// <summary>
        /// Turns the caller's conditions into a SELECT of nID, which changes that builder in place.
        /// </summary>
        public bool RecordExists(SQLStatementBuilder sqlWhere, out int foundRecordID)
        {
            bool result = false;
            foundRecordID = ChoiceTable.ID_NotFound;

            try
            {
                /*We construct select ID so there is no need to use recordExists(int idToSearch, string fieldNameToSearchIn)
                everywhere. Just search using the ID field name aka default ID field name.
                */
                sqlWhere.Select(DBTable.DEFAULT_FLD_ID, this._tableName);
                // A null scalar is turned into an integer by IfNullL before the test below.
                foundRecordID = MqCenUtils.IfNullL(this._ds.ExecuteScalar(sqlWhere));

                // A value of 0 counts as "not found", so a row whose nID is 0 reports false and
                // gets ID_NotFound.
                if (foundRecordID != 0)//high chance to be true.
                {
                    result = true;
                }
                else
                {
                    foundRecordID = ChoiceTable.ID_NotFound;
                }

            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }

            return result;
        }

        public bool RecordExists(SQLStatementBuilder sqlWhere)
        {
            bool result = false;



            try
            {
                /*ExecuteScalar works only if the selected field is int, therefore we cannot search by value.
                 * Therefore the Select All and count rows seems to be the best performance solution.
                */


                sqlWhere.SelectAll(this._tableName);
                // Selects all matching rows and counts them, because ExecuteScalar cannot be used
                // here; the caller's builder is rewritten as a SELECT *.
                var ds = this._ds.ExecuteQuery(sqlWhere);
                var table = ds.Tables[0];
                if (table.Rows.Count > 0)
                {
                    result = true;
                }

            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }

            return result;
        }

        /// <summary>
        /// Builds an equality condition on a string value and hands it to the nID-returning
        /// overload, so foundRecordID ends as that row's nID or ID_NotFound.
        /// </summary>
        public bool RecordExists(string fieldNameToSearchIn, string valueToSearch, out int foundRecordID)
        {
            bool result = false;
            foundRecordID = -1;

            try
            {

                var select = new SQLStatementBuilder();
                select.AddEqualCondition(fieldNameToSearchIn, valueToSearch);

                result = this.RecordExists(select, out foundRecordID);

            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }

            return result;
        }

        public bool RecordExists(string fieldNameToSearchIn, string valueToSearch)
        {
            int foundRecordID = -1;
            return this.RecordExists(fieldNameToSearchIn, valueToSearch, out foundRecordID);
        }

        /// <summary>
        /// Takes one row of the column sorted descending, which is the maximum; for values 3, 7 and
        /// 5 it returns 7. On error the initial 0 is returned.
        /// </summary>
        public int GetMax(string fieldForMax, string where)
        {
            int result = 0;
            try
            {
                var select = new SQLStatementBuilder();
                select.Select(fieldForMax, this._tableName, 1);
                // The caller's where text is ANDed onto the conditions; ChoiceTable passes an
                // empty string.
                select.AndToAllWhere(where);

                select.Sort(fieldForMax, OrderDirection.Descending);

                // A null scalar, as from an empty table, goes through IfNullL before being
                // returned.
                result = MqCenUtils.IfNullL(this._ds.ExecuteScalar(select));
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return result;
        }
    }
}
