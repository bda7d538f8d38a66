// Stand-in for the MqDBTools404 classes: a data store is one SQLite database of a Census server (a folder),
// reached through the SQL Server stand-in.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SqlServer;
using SqlServer.OleDb;

namespace MqDBTools404
{
    public class CMqDataStoreClass : CMqDataStore
    {
        private readonly string _server;

        public CMqDataStoreClass(string server, string dataStoreName, int dataStoreType)
        {
            _server = server;
            DataStoreName = dataStoreName;
            DataStoreType = (cenDataStoreType)dataStoreType;
        }

        public string DataStoreName { get; private set; }

        public cenDataStoreType DataStoreType { get; private set; }

        public cenProviderType GeneralProviderType
        {
            get { return cenProviderType.cenSQLServerNative; }
        }

        public string ConnectionString()
        {
            return SqlServerInstance.ConnectionString(_server, DataStoreName);
        }

        public ADODB.Connection GetConnection(ref cenDSConnectionReturnEnum lngReturn)
        {
            return new ADODB.ConnectionClass(ConnectionString());
        }
    }

    public class CMqDataStoreCollectionClass : CMqDataStoreCollection
    {
        private readonly CMqDataStore[] _dataStores;

        public CMqDataStoreCollectionClass(IEnumerable<CMqDataStore> dataStores)
        {
            _dataStores = dataStores.ToArray();
        }

        public Array ItemsArray()
        {
            return _dataStores;
        }

        public Array Keys()
        {
            return _dataStores.Select(d => (int)d.DataStoreType).ToArray();
        }
    }

    public class CMqLookupValColClass : CMqLookupValCol
    {
        private CMqDataStore _dataStore;
        private string _tableName;
        private string _filter;
        private DataRow[] _values = new DataRow[0];

        public void Initialize(ref CMqDataStore dsLookup, ref string strTableName, ref string strFilter)
        {
            _dataStore = dsLookup;
            _tableName = strTableName;
            _filter = strFilter;
        }

        public void Load()
        {
            DataSet values = new DataSet();
            new OleDbDataAdapter("SELECT * FROM [" + _tableName + "]" + (string.IsNullOrEmpty(_filter) ? "" : " WHERE " + _filter),
                new OleDbConnection(_dataStore.ConnectionString())).Fill(values);
            _values = values.Tables[0].Select();
        }

        public int GetFirstIDFromName(ref string strName, ref int lngStartIndex)
        {
            for (int i = lngStartIndex; i < _values.Length; i++)
            {
                if (string.Equals(Convert.ToString(_values[i]["tName"]), strName, StringComparison.OrdinalIgnoreCase))
                {
                    lngStartIndex = i;
                    return Convert.ToInt32(_values[i]["nID"]);
                }
            }
            return 0;
        }
    }

    public class CMqSQLServerClass : CMqSQLServer
    {
        private string _server;
        private string _database;

        public bool LogInSA(ref string strErrMsg, ref string strServer, ref bool fWindowsAuth)
        {
            _server = strServer;
            _database = null;
            return System.IO.Directory.Exists(strServer);
        }

        public bool LogIn(ref string strUser, ref string strPassword, ref string strDatabase, ref string strServer)
        {
            _server = strServer;
            _database = strDatabase;
            return SqlServerInstance.DatabaseExists(strServer, strDatabase);
        }

        public int RunStoredProcedureOneResult(ref string strSQL)
        {
            return Convert.ToInt32(SqlServerInstance.RunOnServer(_server, _database, strSQL));
        }

        public bool RunStoredProcedureNoResults(ref string strSQL, ref bool fFutureUse, ref int lngFutureUse1, ref int lngFutureUse2)
        {
            SqlServerInstance.RunOnServer(_server, _database, strSQL);
            return true;
        }
    }
}
