// Stand-in for System.Data.OleDb (not implemented on Mono): the connection, command and adapter the Census parts use,
// over the SQLite databases of the SQL Server stand-in.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace SqlServer.OleDb
{
    public class OleDbConnection : IDisposable
    {
        private readonly string _connectionString;

        internal SqliteConnection Connection;

        public OleDbConnection(string connectionString)
        {
            _connectionString = connectionString;
        }

        internal string Server
        {
            get { return SqlServerInstance.Server(_connectionString); }
        }

        public void Open()
        {
            Connection = SqlServerInstance.Connect(_connectionString);
        }

        public void Close()
        {
            if (Connection != null)
            {
                Connection.Dispose();
                Connection = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class OleDbCommand
    {
        private readonly SqliteCommand _command;

        public OleDbCommand(string sql, OleDbConnection connection)
        {
            // The SQLite connection is taken when the command is built, so the OleDbConnection
            // must already be open; System.Data.OleDb's command only holds the connection and
            // needs it open when it runs.
            _command = new SqliteCommand(SqlServerInstance.Translate(sql, connection.Server), connection.Connection);
        }

        public object ExecuteScalar()
        {
            return SqlServerInstance.Scalar(_command.ExecuteScalar());
        }

        public int ExecuteNonQuery()
        {
            return _command.ExecuteNonQuery();
        }
    }

    public class OleDbDataAdapter
    {
        private readonly string _sql;
        private readonly OleDbConnection _connection;

        public OleDbDataAdapter(string sql, OleDbConnection connection)
        {
            _sql = sql;
            _connection = connection;
        }

        public int Fill(DataSet dataSet)
        {
            bool opened = _connection.Connection == null;
            if (opened)
            {
                _connection.Open();
            }
            try
            {
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(SqlServerInstance.Translate(_sql, _connection.Server), _connection.Connection))
                {
                    return adapter.Fill(dataSet);
                }
            }
            finally
            {
                if (opened)
                {
                    _connection.Close();
                }
            }
        }
    }
}
