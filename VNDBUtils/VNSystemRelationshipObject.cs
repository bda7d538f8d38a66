/*
 * Asks the data store's table whether a record exists for the two equality conditions added to the
 * statement.
 */
namespace VNDBUtils
{
    public class VNSystemRelationshipObject
    {
        public static bool ExistsInDB(string table, string field1, int value1, string field2, string value2, VNDataStore ds)
        {
            var sql = new SQLStatementBuilder();
            sql.AddEqualCondition(field1, value1);
            sql.AddEqualCondition(field2, value2);
            return ds.GetTable(table).RecordExists(sql);
        }
    }
}
