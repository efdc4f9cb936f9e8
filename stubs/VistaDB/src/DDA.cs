// Stands in for VistaDB (not served): its direct data access (DDA) over Mono.Data.Sqlite. The
// descriptions and captions VistaDB keeps in a database's schema live here in a side table,
// MetaTable: one row for the database (tbl = ''), one per table (col = '') and one per column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace VistaDB.DDA
{
    /// <summary>
    /// Only its Connections.OpenDDA() is used.
    /// </summary>
    public sealed class VistaDBEngine
    {
        public static readonly VistaDBEngine Connections = new VistaDBEngine();

        private VistaDBEngine()
        {
        }

        public IVistaDBDDA OpenDDA()
        {
            return new SqliteDDA();
        }
    }

    public interface IVistaDBDDA
    {
        IVistaDBDatabase OpenDatabase(string fileName, VistaDBDatabaseOpenMode mode, string encryptionKey);
        IVistaDBDatabase CreateDatabase(string fileName, bool stayExclusive, string encryptionKey, int pageSize, int lcid, bool caseSensitive);
    }

    public interface IVistaDBDatabase : IDisposable
    {
        string Description { get; set; }
        ArrayList EnumTables();
        IVistaDBTableSchema TableSchema(string tableName);
        void DropTable(string tableName);
        void AlterTable(string tableName, IVistaDBTableSchema schema);
        IVistaDBTableSchema NewTable(string tableName);
        IVistaDBTable CreateTable(IVistaDBTableSchema schema, bool exclusive, bool readOnly);
        void Close();
    }

    public interface IVistaDBTableSchema
    {
        string Description { get; set; }
        int ColumnCount { get; }
        IVistaDBColumnAttributes this[string columnName] { get; }
        void AddColumn(string columnName, VistaDBType type);
        void AddColumn(string columnName, VistaDBType type, int maxLength);
        void DefineColumnAttributes(string columnName, bool allowNull, bool readOnly, bool encrypted, bool packed, string caption, string description);
    }

    public interface IVistaDBColumnAttributes
    {
        string Caption { get; }
        string Description { get; }
    }

    /// <summary>
    /// Used only by DBManager.CreateProjectDatabase_Old, which nothing calls; NewTable refuses, so
    /// no table object is ever made.
    /// </summary>
    public interface IVistaDBTable : IDisposable
    {
        void CreateIdentity(string columnName, string seed, string step);
        void Insert();
        void PutString(string columnName, string value);
        void Post();
        void Close();
    }

    internal sealed class SqliteDDA : IVistaDBDDA
    {
        /// <summary>
        /// The open mode and encryption key are ignored, unlike VistaDB, which uses the key to open
        /// an encrypted database.
        /// </summary>
        public IVistaDBDatabase OpenDatabase(string fileName, VistaDBDatabaseOpenMode mode, string encryptionKey)
        {
            // SQLite would make an empty file; VistaDB fails on a missing one.
            if (!File.Exists(fileName))
                throw new FileNotFoundException("Database file not found.", fileName);
            return new SqliteDatabase(fileName);
        }

        /// <summary>
        /// The exclusive flag, encryption key, page size, locale and case setting are ignored, and
        /// a plain SQLite file is made. VistaDB instead builds the database with them.
        /// </summary>
        public IVistaDBDatabase CreateDatabase(string fileName, bool stayExclusive, string encryptionKey, int pageSize, int lcid, bool caseSensitive)
        {
            SqliteConnection.CreateFile(fileName);
            return new SqliteDatabase(fileName);
        }
    }

    internal sealed class SqliteDatabase : IVistaDBDatabase
    {
        internal const string MetaTable = "VistaDB_Meta";

        private readonly SqliteConnection _conn;

        public SqliteDatabase(string fileName)
        {
            _conn = new SqliteConnection("Data Source=" + fileName);
            _conn.Open();
            // Also fails at once on a file that is not a database.
            Execute("CREATE TABLE IF NOT EXISTS " + MetaTable +
                " (tbl TEXT COLLATE NOCASE NOT NULL, col TEXT COLLATE NOCASE NOT NULL, caption TEXT, descr TEXT, PRIMARY KEY (tbl, col))");
        }

        private SqliteCommand Command(string sql, params object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, _conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            return cmd;
        }

        private void Execute(string sql, params object[] values)
        {
            using (SqliteCommand cmd = Command(sql, values))
                cmd.ExecuteNonQuery();
        }

        private void PutMeta(string table, string column, string caption, string description)
        {
            Execute("INSERT OR REPLACE INTO " + MetaTable + " (tbl, col, caption, descr) VALUES (@p0, @p1, @p2, @p3)",
                table, column, (object)caption ?? DBNull.Value, (object)description ?? DBNull.Value);
        }

        /// <summary>
        /// Null when never set.
        /// </summary>
        private string GetMetaDescription(string table, string column)
        {
            using (SqliteCommand cmd = Command("SELECT descr FROM " + MetaTable + " WHERE tbl = @p0 AND col = @p1", table, column))
            {
                object value = cmd.ExecuteScalar();
                return value == null || value is DBNull ? null : (string)value;
            }
        }

        public string Description
        {
            get { return GetMetaDescription("", ""); }
            set { PutMeta("", "", null, value); }
        }

        public ArrayList EnumTables()
        {
            ArrayList names = new ArrayList();
            using (SqliteCommand cmd = Command("SELECT name FROM sqlite_master WHERE type = 'table' AND name <> @p0 ORDER BY rowid", MetaTable))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                    names.Add(reader.GetString(0));
            }
            return names;
        }

        public IVistaDBTableSchema TableSchema(string tableName)
        {
            SqliteTableSchema schema = new SqliteTableSchema(GetMetaDescription(tableName, ""));
            using (SqliteCommand cmd = Command("SELECT c.name, m.caption, m.descr FROM pragma_table_info(@p0) c" +
                " LEFT JOIN " + MetaTable + " m ON m.tbl = @p0 AND m.col = c.name ORDER BY c.cid", tableName))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    schema.Columns.Add(reader.GetString(0), new SqliteColumnAttributes
                    {
                        Caption = reader.IsDBNull(1) ? null : reader.GetString(1),
                        Description = reader.IsDBNull(2) ? null : reader.GetString(2)
                    });
                }
            }
            if (schema.ColumnCount == 0)
                throw new ArgumentException("Table not found: " + tableName, "tableName");
            return schema;
        }

        public void DropTable(string tableName)
        {
            Execute("DROP TABLE \"" + tableName.Replace("\"", "\"\"") + "\"");
            Execute("DELETE FROM " + MetaTable + " WHERE tbl = @p0", tableName);
        }

        /// <summary>
        /// Writes the descriptions and captions only; the columns stay as they are.
        /// </summary>
        public void AlterTable(string tableName, IVistaDBTableSchema schema)
        {
            SqliteTableSchema tableSchema = (SqliteTableSchema)schema;
            PutMeta(tableName, "", null, tableSchema.Description);
            foreach (KeyValuePair<string, SqliteColumnAttributes> column in tableSchema.Columns)
                PutMeta(tableName, column.Key, column.Value.Caption, column.Value.Description);
        }

        /// <summary>
        /// Always throws, unlike VistaDB, whose NewTable returns an empty schema for a new table.
        /// </summary>
        public IVistaDBTableSchema NewTable(string tableName)
        {
            throw new NotSupportedException("The VistaDB stand-in creates tables through SQL only.");
        }

        public IVistaDBTable CreateTable(IVistaDBTableSchema schema, bool exclusive, bool readOnly)
        {
            throw new NotSupportedException("The VistaDB stand-in creates tables through SQL only.");
        }

        public void Close()
        {
            _conn.Close();
        }

        public void Dispose()
        {
            _conn.Dispose();
        }
    }

    internal sealed class SqliteTableSchema : IVistaDBTableSchema
    {
        internal readonly Dictionary<string, SqliteColumnAttributes> Columns =
            new Dictionary<string, SqliteColumnAttributes>(StringComparer.OrdinalIgnoreCase);

        public SqliteTableSchema(string description)
        {
            Description = description;
        }

        public string Description { get; set; }

        public int ColumnCount
        {
            get { return Columns.Count; }
        }

        public IVistaDBColumnAttributes this[string columnName]
        {
            get { return Columns[columnName]; }
        }

        /// <summary>
        /// Throws, unlike VistaDB, which adds the column to the schema.
        /// </summary>
        public void AddColumn(string columnName, VistaDBType type)
        {
            throw new NotSupportedException("The VistaDB stand-in creates tables through SQL only.");
        }

        public void AddColumn(string columnName, VistaDBType type, int maxLength)
        {
            throw new NotSupportedException("The VistaDB stand-in creates tables through SQL only.");
        }

        /// <summary>
        /// Only the caption and description are kept; the null, read-only, encrypted and packed
        /// flags are ignored, unlike VistaDB, which sets them on the column.
        /// </summary>
        public void DefineColumnAttributes(string columnName, bool allowNull, bool readOnly, bool encrypted, bool packed, string caption, string description)
        {
            Columns[columnName].Caption = caption;
            Columns[columnName].Description = description;
        }
    }

    internal sealed class SqliteColumnAttributes : IVistaDBColumnAttributes
    {
        public string Caption { get; set; }
        public string Description { get; set; }
    }
}
