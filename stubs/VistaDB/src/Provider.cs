// Stands in for VistaDB (not served): its ADO.NET provider over Mono.Data.Sqlite. The statements
// pass through unchanged except for the few shapes SQLite lacks, which ToSqlite rewrites.
using System;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace VistaDB.Provider
{
    public class VistaDBConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        /// <summary>
        /// Takes "Data Source=&lt;file&gt;", which SQLite reads the same way.
        /// </summary>
        public VistaDBConnection(string connectionString)
        {
            Sqlite = new SqliteConnection(connectionString);
        }

        public ConnectionState State
        {
            get { return Sqlite.State; }
        }

        public void Open()
        {
            Sqlite.Open();
        }

        public void Close()
        {
            Sqlite.Close();
        }

        /// <summary>
        /// Commands on this connection run in the transaction; disposing the connection before
        /// Commit rolls it back.
        /// </summary>
        public VistaDBTransaction BeginTransaction()
        {
            return new VistaDBTransaction(Sqlite.BeginTransaction());
        }

        public void Dispose()
        {
            Sqlite.Dispose();
        }
    }

    public class VistaDBTransaction
    {
        private readonly SqliteTransaction _sqlite;

        internal VistaDBTransaction(SqliteTransaction sqlite)
        {
            _sqlite = sqlite;
        }

        public void Commit()
        {
            _sqlite.Commit();
        }
    }

    public class VistaDBParameterCollection
    {
        private readonly SqliteCommand _cmd;

        internal VistaDBParameterCollection(SqliteCommand cmd)
        {
            _cmd = cmd;
        }

        public void AddWithValue(string parameterName, object value)
        {
            _cmd.Parameters.AddWithValue(parameterName, value);
        }
    }

    /// <summary>
    /// Holds only what the code asks of a reader: whether the query gave any row. The rows are
    /// read at once, so no statement stays open on the connection.
    /// </summary>
    public class VistaDBDataReader
    {
        private readonly bool _hasRows;

        internal VistaDBDataReader(bool hasRows)
        {
            _hasRows = hasRows;
        }

        public bool HasRows
        {
            get { return _hasRows; }
        }
    }

    public class VistaDBCommand : IDisposable
    {
        private readonly SqliteCommand _cmd = new SqliteCommand();
        private VistaDBConnection _connection;

        public VistaDBCommand()
        {
            Parameters = new VistaDBParameterCollection(_cmd);
        }

        public VistaDBCommand(string commandText, VistaDBConnection connection)
            : this()
        {
            CommandText = commandText;
            Connection = connection;
        }

        public VistaDBParameterCollection Parameters { get; private set; }

        public string CommandText { get; set; }

        public VistaDBConnection Connection
        {
            get { return _connection; }
            set { _connection = value; _cmd.Connection = value == null ? null : value.Sqlite; }
        }

        public int ExecuteNonQuery()
        {
            _cmd.CommandText = ToSqlite(CommandText);
            return _cmd.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            _cmd.CommandText = ToSqlite(CommandText);
            return _cmd.ExecuteScalar();
        }

        public VistaDBDataReader ExecuteReader()
        {
            _cmd.CommandText = ToSqlite(CommandText);
            using (SqliteDataReader reader = _cmd.ExecuteReader())
            {
                return new VistaDBDataReader(reader.Read());
            }
        }

        public void Dispose()
        {
            _cmd.Dispose();
        }

        // VistaDB's "INSERT [T]", "DELETE [T]" and its table list "[DATABASE SCHEMA] ... typeID = 1"
        // become SQLite's INSERT INTO, DELETE FROM and sqlite_master; every [name] becomes "name",
        // as SQLite takes no "]]" inside brackets. String literals are left as they are.
        private static readonly Regex Identifier = new Regex(@"'(?:[^']|'')*'|\[((?:[^\]]|\]\])*)\]");

        internal static string ToSqlite(string sql)
        {
            sql = Regex.Replace(sql, @"^\s*INSERT\s+(?=\[)", "INSERT INTO ", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"^\s*DELETE\s+(?=\[)", "DELETE FROM ", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\[DATABASE SCHEMA\]\s+WHERE\s+typeID\s*=\s*1\s+and\s+name\s*=",
                "sqlite_master WHERE type = 'table' and name COLLATE NOCASE =", RegexOptions.IgnoreCase);
            return Identifier.Replace(sql, m => m.Groups[1].Success
                ? "\"" + m.Groups[1].Value.Replace("]]", "]").Replace("\"", "\"\"") + "\""
                : m.Value);
        }
    }

    public class VistaDBDataAdapter
    {
        private readonly string _selectCommandText;
        private readonly VistaDBConnection _connection;

        public VistaDBDataAdapter(string selectCommandText, VistaDBConnection connection)
        {
            _selectCommandText = selectCommandText;
            _connection = connection;
        }

        public int Fill(DataTable dataTable)
        {
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(VistaDBCommand.ToSqlite(_selectCommandText), _connection.Sqlite))
            {
                return adapter.Fill(dataTable);
            }
        }
    }
}
