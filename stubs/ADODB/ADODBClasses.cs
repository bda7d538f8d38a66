// Stand-in for the ADODB coclasses: Connection, Recordset and Stream over the SQLite databases of the SQL Server stand-in.
// A recordset holds its rows in memory; Update and AddNew write them back at once.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Mono.Data.Sqlite;
using SqlServer;

namespace ADODB
{
    public class ConnectionClass : Connection
    {
        public readonly string ConnectionString;

        /// <summary>
        /// Takes the connection string in its constructor, unlike the interop's ConnectionClass,
        /// which has a parameterless constructor and is connected through Open.
        /// </summary>
        public ConnectionClass(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal string Server
        {
            get { return SqlServerInstance.Server(ConnectionString); }
        }

        public Recordset Execute(string CommandText, out object RecordsAffected, int Options = -1)
        {
            RecordsetClass recordset = new RecordsetClass();
            if (Regex.IsMatch(CommandText, @"^\s*SELECT\b", RegexOptions.IgnoreCase))
            {
                recordset.Open(CommandText, this);
                RecordsAffected = 0;
            }
            else
            {
                using (SqliteConnection connection = SqlServerInstance.Connect(ConnectionString))
                using (SqliteCommand command = new SqliteCommand(SqlServerInstance.Translate(CommandText, Server), connection))
                {
                    RecordsAffected = command.ExecuteNonQuery();
                }
            }
            return recordset;
        }
    }

    public class RecordsetClass : Recordset, Fields
    {
        private const string ROW_ID = "__rowid";

        private DataTable _table = new DataTable();
        private DataRow[] _rows = new DataRow[0];
        private int _position;
        private ConnectionClass _connection;
        private string _tableName;
        private object _filter = "";

        public bool EOF
        {
            get { return _position >= _rows.Length; }
        }

        public Fields Fields
        {
            get { return this; }
        }

        public Field this[object Index]
        {
            get
            {
                DataColumn column = Index is string ? _table.Columns[(string)Index] : _table.Columns[Convert.ToInt32(Index)];
                // An unknown field gives null in this stub, unlike ADO, which raises an error for
                // an item that is not in the collection.
                return column == null || column.ColumnName == ROW_ID ? null : new FieldClass(this, column.ColumnName);
            }
        }

        internal DataRow Current
        {
            get { return _rows[_position]; }
        }

        /// <summary>
        /// Only LockType adLockOptimistic with a FROM table makes rows writable here; CursorType
        /// and Options are ignored, unlike ADO.
        /// </summary>
        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified, LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, int Options = -1)
        {
            if (Source is StreamClass)
            {
                LoadPersistedXml(((StreamClass)Source).Text.ToString());
            }
            else
            {
                _connection = (ConnectionClass)ActiveConnection;
                string sql = (string)Source;
                Match from = Regex.Match(sql, @"\bFROM\s+\[?(\w+)\]?", RegexOptions.IgnoreCase);
                _tableName = LockType == LockTypeEnum.adLockOptimistic && from.Success ? from.Groups[1].Value : null;
                if (_tableName != null)
                {
                    sql = Regex.Replace(sql, @"^\s*SELECT\s+", "SELECT rowid AS [" + ROW_ID + "], ", RegexOptions.IgnoreCase);
                }
                using (SqliteConnection connection = SqlServerInstance.Connect(_connection.ConnectionString))
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(SqlServerInstance.Translate(sql, _connection.Server), connection))
                {
                    adapter.Fill(_table);
                }
            }
            Filter = "";
        }

        private void LoadPersistedXml(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace("s", "uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882");
            namespaces.AddNamespace("z", "#RowsetSchema");
            foreach (XmlElement attribute in document.SelectNodes("//s:AttributeType", namespaces))
            {
                // Columns are added untyped, so every loaded value is a string, unlike ADO, which
                // types fields from the persisted schema.
                _table.Columns.Add(attribute.GetAttribute("name"));
            }
            foreach (XmlElement row in document.SelectNodes("//z:row", namespaces))
            {
                DataRow dataRow = _table.NewRow();
                foreach (XmlAttribute value in row.Attributes)
                {
                    if (!_table.Columns.Contains(value.Name))
                    {
                        _table.Columns.Add(value.Name);
                    }
                    dataRow[value.Name] = value.Value;
                }
                _table.Rows.Add(dataRow);
            }
        }

        public object Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                _rows = _table.Select(Convert.ToString(value));
                _position = 0;
            }
        }

        public void MoveNext()
        {
            _position++;
        }

        public void Update(object Fields = null, object Values = null)
        {
            DataRow row = Current;
            string[] changed = _table.Columns.Cast<DataColumn>().Where(c => c.ColumnName != ROW_ID && !Equals(row[c, DataRowVersion.Original], row[c])).Select(c => c.ColumnName).ToArray();
            if (changed.Length > 0)
            {
                Run("UPDATE [" + _tableName + "] SET " + string.Join(", ", changed.Select((c, i) => "[" + c + "] = @p" + i)) + " WHERE rowid = @id",
                    changed.Select(c => row[c]).Concat(new[] { row[ROW_ID] }).ToArray());
            }
            row.AcceptChanges();
        }

        public void AddNew(object FieldList = null, object Values = null)
        {
            // AddNew here needs both arrays and does not make the new row current, unlike ADO,
            // which also accepts a call without them and moves to the new record.
            object[] fields = (object[])FieldList;
            object[] values = (object[])Values;
            Run("INSERT INTO [" + _tableName + "] (" + string.Join(", ", fields.Select(f => "[" + f + "]")) + ") VALUES (" +
                string.Join(", ", fields.Select((f, i) => "@p" + i)) + ")", values.Concat(new object[] { null }).ToArray());
            DataRow row = _table.NewRow();
            for (int i = 0; i < fields.Length; i++)
            {
                row[(string)fields[i]] = values[i] ?? DBNull.Value;
            }
            _table.Rows.Add(row);
            row.AcceptChanges();
        }

        private void Run(string sql, object[] values)
        {
            using (SqliteConnection connection = SqlServerInstance.Connect(_connection.ConnectionString))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                for (int i = 0; i < values.Length - 1; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                }
                command.Parameters.AddWithValue("@id", values[values.Length - 1]);
                command.ExecuteNonQuery();
            }
        }

        public string GetString(StringFormatEnum StringFormat = StringFormatEnum.adClipString, int NumRows = -1, string ColumnDelimeter = "", string RowDelimeter = "", string NullExpr = "")
        {
            StringBuilder text = new StringBuilder();
            for (; !EOF && NumRows != 0; _position++, NumRows--)
            {
                text.Append(string.Join(ColumnDelimeter, _table.Columns.Cast<DataColumn>().Where(c => c.ColumnName != ROW_ID)
                    .Select(c => Current[c] is DBNull ? NullExpr : Convert.ToString(Current[c]))) + RowDelimeter);
            }
            return text.ToString();
        }

        public void Close()
        {
            _table = new DataTable();
            _rows = new DataRow[0];
        }
    }

    public class FieldClass : Field
    {
        private readonly RecordsetClass _recordset;
        private readonly string _name;

        internal FieldClass(RecordsetClass recordset, string name)
        {
            _recordset = recordset;
            _name = name;
        }

        public object Value
        {
            get { return _recordset.Current[_name]; }
            set { _recordset.Current[_name] = value ?? DBNull.Value; }
        }
    }

    public class StreamClass : Stream
    {
        internal readonly StringBuilder Text = new StringBuilder();

        /// <summary>
        /// Position is only a stored value here; WriteText does not advance it, unlike the interop
        /// stream.
        /// </summary>
        public int Position { get; set; }

        public void Open(object Source = null, ConnectModeEnum Mode = ConnectModeEnum.adModeUnknown, StreamOpenOptionsEnum Options = StreamOpenOptionsEnum.adOpenStreamUnspecified, string UserName = "", string Password = "")
        {
            Text.Clear();
        }

        /// <summary>
        /// Close has an empty body in this stub, so Text keeps its content, unlike the interop
        /// stream, which cannot be read once closed.
        /// </summary>
        public void Close()
        {
        }

        public void WriteText(string Data, StreamWriteEnum Options = StreamWriteEnum.adWriteChar)
        {
            Text.Append(Data);
        }
    }
}
