// Stand-in for Microsoft SQL Server: a server is a folder and each of its databases one SQLite file in it.
// The T-SQL that the Census parts send is translated to SQLite here, for the OleDb-shaped provider, ADODB and MqDBTools404.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public static class SqlServerInstance
    {
        private const string FILE_EXTENSION = ".sqlite";

        public static string ConnectionString(string server, string database)
        {
            return "Data Source=" + server + ";Initial Catalog=" + database;
        }

        public static SqliteConnection Connect(string connectionString)
        {
            return Connect(Server(connectionString), (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Initial Catalog"]);
        }

        public static string Server(string connectionString)
        {
            return (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"];
        }

        public static SqliteConnection Connect(string server, string database)
        {
            // With no database named, this opens a new in-memory database that is lost on close,
            // where SQL Server would use the login's default database.
            string file = string.IsNullOrEmpty(database) ? ":memory:" : Path.Combine(server, database + FILE_EXTENSION);
            SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Version=3");
            connection.Open();
            return connection;
        }

        public static bool DatabaseExists(string server, string database)
        {
            return File.Exists(Path.Combine(server, database + FILE_EXTENSION));
        }

        /// <summary>
        /// Runs one batch on the server; CREATE DATABASE and ALTER DATABASE act on the server folder itself.
        /// </summary>
        public static object RunOnServer(string server, string database, string sql)
        {
            Match create = Regex.Match(sql, @"^\s*CREATE\s+DATABASE\s+\[?([^\]]+)\]?", RegexOptions.IgnoreCase);
            if (create.Success)
            {
                Directory.CreateDirectory(server);
                // A name that already exists is opened and kept, where SQL Server refuses to
                // create it again.
                Connect(server, create.Groups[1].Value).Dispose();
                return 0;
            }
            if (Regex.IsMatch(sql, @"^\s*ALTER\s+DATABASE\b", RegexOptions.IgnoreCase))
            {
                // ALTER DATABASE is accepted and does nothing here.
                return 0;
            }
            using (SqliteConnection connection = Connect(server, database))
            using (SqliteCommand command = new SqliteCommand(Translate(sql, server), connection))
            {
                return Scalar(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// SQL Server answers an integer expression as int; SQLite as long.
        /// </summary>
        public static object Scalar(object value)
        {
            return value is long && (long)value <= int.MaxValue && (long)value >= int.MinValue ? (object)(int)(long)value : value;
        }

        public static string Translate(string sql, string server)
        {
            string databases = string.Join(" UNION ALL ", Directory.Exists(server)
                ? Directory.GetFiles(server, "*" + FILE_EXTENSION).Select(f => "SELECT '" + Path.GetFileNameWithoutExtension(f).Replace("'", "''") + "' AS Name")
                : new string[0]);
            string text = Regex.Replace(sql, @"\{\s*(?:ts|d|t)\s*('[^']*')\s*\}", "$1", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\[dbo\]\.|\bdbo\.", "", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"(?<![\w'])N'", "'");
            text = Regex.Replace(text, @"\bOBJECT_ID\s*\(\s*'\[?(.*?)\]?'\s*\)", "'$1'", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\bEXISTS\s*\(\s*\((\s*SELECT\b.*?)\)\s*\)", "EXISTS ($1)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"\bsys\.views\b", "(SELECT name AS object_id, name FROM sqlite_master WHERE type = 'view')", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\binformation_schema\.tables\b", "(SELECT name AS table_name FROM sqlite_master WHERE type IN ('table', 'view'))", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\bsys\.databases\b", "(" + (databases == "" ? "SELECT NULL AS Name WHERE 0" : databases) + ")", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\bGETDATE\s*\(\s*\)", "datetime('now', 'localtime')", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\bN?VARCHAR\s*\(\s*MAX\s*\)", "TEXT", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"^(\s*INSERT)\s+(?!INTO\b)", "$1 INTO ", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\b(ALTER\s+TABLE\s+(?:\[[^\]]+\]|\S+)\s+ADD)\s+(?!COLUMN\b)", "$1 COLUMN ", RegexOptions.IgnoreCase);
            // TOP is rewritten only when the statement itself begins with SELECT; a TOP inside a
            // subquery reaches SQLite unchanged.
            Match top = Regex.Match(text, @"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s*\(?\s*(\d+)\s*\)?\s*", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                text = top.Groups[1].Value + text.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[2].Value;
            }
            return text;
        }
    }
}
