// Stand-in for the Census host (the MqCenX20 COM core): a Census server is a folder of SQLite databases (see SqlServer);
// the system database holds the projects, their data stores and the settings, the users database the users and groups.
using System;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;
using MqDBTools404;
using SqlServer;

namespace MqCenX20
{
    internal class CensusServer
    {
        internal const int DS_SYSTEM = 512;
        internal const int DS_LICENSE = 8;
        internal const int DS_USERS = 16;
        internal const int DS_PRIMARY_DATA = 32;

        internal readonly string Folder;
        internal readonly string SystemDB;

        internal CensusServer(string folder, string systemDB)
        {
            Folder = folder;
            SystemDB = systemDB;
        }

        internal DataTable Query(string database, string sql, params object[] values)
        {
            using (SqliteConnection connection = SqlServerInstance.Connect(Folder, database))
            using (SqliteCommand command = Command(connection, sql, values))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(command))
            {
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        internal int Execute(string database, string sql, params object[] values)
        {
            using (SqliteConnection connection = SqlServerInstance.Connect(Folder, database))
            using (SqliteCommand command = Command(connection, sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>
        /// The data stores of a project (its own first), then those of the whole server (project 0).
        /// </summary>
        internal CMqDataStoreCollection DataStores(int projectID)
        {
            return new CMqDataStoreCollectionClass(Query(SystemDB, "SELECT * FROM tblDataStores WHERE nProjectID IN (@p0, 0) ORDER BY nProjectID DESC", projectID)
                .Rows.Cast<DataRow>().Select(r => (CMqDataStore)new CMqDataStoreClass(Folder, (string)r["tDatabase"], Convert.ToInt32(r["nDSType"]))));
        }

        internal string Database(int dataStoreType, int projectID)
        {
            return DataStores(projectID).ItemsArray().Cast<CMqDataStore>().First(d => (int)d.DataStoreType == dataStoreType).DataStoreName;
        }
    }
}
