// Stand-in for SQL Server Compact (System.Data.SqlServerCe) on SQLite (Mono.Data.Sqlite) for Mono.
// The .sdf file is a SQLite database. It provides only what LINQ to SQL (SQL CE mode, chosen by
// the exact type name System.Data.SqlServerCe.SqlCeConnection) and the plug-in use. LINQ to SQL
// also looks up SqlCeDataReader and SqlCeEngine by name in this module.
// Dialect handled: a leading TOP n / TOP (n) becomes LIMIT n, INFORMATION_SCHEMA.COLUMNS is
// answered from SQLite's table info, and ALTER COLUMN is rejected.
using System.Collections;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : DbException
    {
        public SqlCeException(string message) : base(message) { }
        public SqlCeException(string message, Exception innerException) : base(message, innerException) { }

        internal static SqlCeException Wrap(SqliteException e)
        {
            return new SqlCeException(e.Message, e);
        }
    }

    public sealed class SqlCeConnection : DbConnection
    {
        private string connectionString = "";
        private SqliteConnection inner;

        public SqlCeConnection(string connectionString) { ConnectionString = connectionString; }

        /// <summary>Returned exactly as given, so LINQ to SQL finds the .sdf Data Source.</summary>
        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                if (State != ConnectionState.Closed)
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                connectionString = value ?? "";
            }
        }

        public override string Database => "";
        public override string DataSource => SqlCeConnectionString.Parse(connectionString).Path;
        public override string ServerVersion
        {
            get
            {
                if (State != ConnectionState.Open) throw new InvalidOperationException("The connection is closed.");
                // Gives the SQLite library's version string, not a SQL Server Compact version
                // number.
                return inner.ServerVersion;
            }
        }
        public override ConnectionState State => inner == null ? ConnectionState.Closed : inner.State;

        internal SqliteConnection Inner => inner;
        internal int LockTimeoutSeconds { get; private set; }

        public override void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");
            var cs = SqlCeConnectionString.Parse(connectionString);
            // Password-protected databases, which SQL Server Compact opens, are refused here: any
            // non-empty Password or SSCE:Database Password setting throws NotSupportedException.
            if (cs.HasPassword) throw new NotSupportedException("Database passwords are not supported.");
            Close();
            LockTimeoutSeconds = cs.LockTimeoutSeconds;
            var c = new SqliteConnection(cs.ToSqlite(false));
            try
            {
                c.Open();
                // Without Max Database Size this stub sets no page limit, while SQL Server Compact
                // caps an unset size at its 256 MB default.
                if (cs.MaxSizeMB > 0)
                {
                    using (var cmd = c.CreateCommand())
                    {
                        cmd.CommandText = "PRAGMA page_size";
                        long pageSize = Convert.ToInt64(cmd.ExecuteScalar(), CultureInfo.InvariantCulture);
                        cmd.CommandText = "PRAGMA max_page_count = " + (cs.MaxSizeMB * 1048576L / pageSize).ToString(CultureInfo.InvariantCulture);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SqliteException e)
            {
                c.Dispose();
                throw new SqlCeException("Cannot open database '" + cs.Path + "': " + e.Message, e);
            }
            inner = c;
        }

        public override void Close()
        {
            if (inner == null) return;
            inner.Dispose();
            inner = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("ChangeDatabase is not supported.");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // The requested level is only stored and reported back by IsolationLevel; the SQLite
            // transaction always runs as Serializable, unlike SQL Server Compact, which locks
            // according to the level asked.
            if (State != ConnectionState.Open) throw new InvalidOperationException("The connection is closed.");
            try
            {
                // Serializable is BEGIN IMMEDIATE: the write lock is taken at the start.
                return new SqlCeTransaction(this, inner.BeginTransaction(IsolationLevel.Serializable), isolationLevel);
            }
            catch (SqliteException e) { throw SqlCeException.Wrap(e); }
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand(null, this);
        }
    }

    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection connection;
        private readonly IsolationLevel isolationLevel;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.isolationLevel = isolationLevel;
            Inner = inner;
        }

        internal SqliteTransaction Inner { get; }
        protected override DbConnection DbConnection => connection;
        public override IsolationLevel IsolationLevel => isolationLevel;

        public override void Commit()
        {
            try { Inner.Commit(); }
            catch (SqliteException e) { throw SqlCeException.Wrap(e); }
        }

        public override void Rollback()
        {
            try { Inner.Rollback(); }
            catch (SqliteException e) { throw SqlCeException.Wrap(e); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private SqlCeConnection connection;
        private SqlCeTransaction transaction;

        public SqlCeCommand(string commandText, SqlCeConnection connection) { CommandText = commandText; this.connection = connection; }

        public override string CommandText { get; set; }
        /// <summary>Stored only: the wait for locks comes from the connection's lock timeout.</summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType
        {
            get { return CommandType.Text; }
            // TableDirect, which SQL Server Compact accepts, is rejected here as well, since every
            // command is sent to SQLite as text.
            set { if (value != CommandType.Text) throw new NotSupportedException("Only CommandType.Text is supported."); }
        }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (SqlCeConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (SqlCeTransaction)value; }
        }

        protected override DbParameterCollection DbParameterCollection => inner.Parameters;
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }
        public override void Cancel() { inner.Cancel(); }
        /// <summary>
        /// Empty in this stub, while SQL Server Compact's Prepare creates a prepared version of the
        /// command on the data source.
        /// </summary>
        public override void Prepare() { }

        private SqliteCommand Bind()
        {
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The command needs an open connection.");
            inner.Connection = connection.Inner;
            inner.Transaction = transaction?.Inner;
            inner.CommandTimeout = connection.LockTimeoutSeconds;
            inner.CommandText = SqlCeDialect.Translate(CommandText);
            return inner;
        }

        public override int ExecuteNonQuery()
        {
            var cmd = Bind();
            try { return cmd.ExecuteNonQuery(); }
            catch (SqliteException e) { throw SqlCeException.Wrap(e); }
        }

        /// <summary>
        /// An Int64 from a column without declared type (an expression such as SELECT 1 or COUNT(*))
        /// is returned as Int32 when it fits, as SQL CE returns int for these.
        /// </summary>
        public override object ExecuteScalar()
        {
            using (var reader = ExecuteDbDataReader(CommandBehavior.Default))
            {
                if (!reader.Read() || reader.FieldCount == 0) return null;
                var value = reader.GetValue(0);
                if (value is long l && l >= int.MinValue && l <= int.MaxValue && string.IsNullOrEmpty(reader.GetDataTypeName(0)))
                    return (int)l;
                return value;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var cmd = Bind();
            try { return new SqlCeDataReader(cmd.ExecuteReader(behavior)); }
            catch (SqliteException e) { throw SqlCeException.Wrap(e); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The reader type LINQ to SQL's materializer casts to; delegates to SqliteDataReader.</summary>
    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteDataReader inner;

        internal SqlCeDataReader(SqliteDataReader inner) { this.inner = inner; }

        public override bool Read()
        {
            try { return inner.Read(); }
            catch (SqliteException e) { throw SqlCeException.Wrap(e); }
        }

        public override bool NextResult()
        {
            try { return inner.NextResult(); }
            catch (SqliteException e) { throw SqlCeException.Wrap(e); }
        }

        public override void Close() { inner.Close(); }
        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }

        public override int Depth => inner.Depth;
        public override int FieldCount => inner.FieldCount;
        public override bool HasRows => inner.HasRows;
        public override bool IsClosed => inner.IsClosed;
        public override int RecordsAffected => inner.RecordsAffected;
        public override object this[int ordinal] => inner[ordinal];
        public override object this[string name] => inner[name];
        public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
        public override bool GetBoolean(int ordinal) { return inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return inner.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return inner.GetDouble(ordinal); }
        public override IEnumerator GetEnumerator() { return inner.GetEnumerator(); }
        public override Type GetFieldType(int ordinal) { return inner.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return inner.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return inner.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override string GetString(int ordinal) { return inner.GetString(ordinal); }
        public override object GetValue(int ordinal) { return inner.GetValue(ordinal); }
        public override int GetValues(object[] values) { return inner.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
    }

    /// <summary>Creates the database file; LINQ to SQL's CreateDatabase calls it by reflection.</summary>
    public sealed class SqlCeEngine
    {
        private readonly string connectionString;

        public SqlCeEngine(string connectionString) { this.connectionString = connectionString; }

        public void CreateDatabase()
        {
            var cs = SqlCeConnectionString.Parse(connectionString);
            // As in SqlCeConnection.Open, a password is refused, so an encrypted database cannot
            // be created here as it can with SQL Server Compact.
            if (cs.HasPassword) throw new NotSupportedException("Database passwords are not supported.");
            if (File.Exists(cs.Path)) throw new SqlCeException("The database file already exists: " + cs.Path);
            try
            {
                using (var c = new SqliteConnection(cs.ToSqlite(true)))
                {
                    c.Open();
                    using (var cmd = c.CreateCommand())
                    {
                        // Writes the header, so the new file is a non-empty database.
                        cmd.CommandText = "PRAGMA user_version = 1";
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SqliteException e) { throw new SqlCeException("Cannot create database '" + cs.Path + "': " + e.Message, e); }
        }
    }

    /// <summary>Maps a SQL CE connection string to a Mono.Data.Sqlite one.</summary>
    internal sealed class SqlCeConnectionString
    {
        public string Path = "";
        public bool ReadOnly;
        public bool HasPassword;
        public int LockTimeoutSeconds = 2; // SQL CE default lock timeout: 2000 ms
        public long MaxSizeMB;

        public static SqlCeConnectionString Parse(string connectionString)
        {
            var b = new DbConnectionStringBuilder { ConnectionString = connectionString ?? "" };
            var r = new SqlCeConnectionString();
            object v;
            if (b.TryGetValue("Data Source", out v)) r.Path = Convert.ToString(v, CultureInfo.InvariantCulture).Trim();
            // Only "Read Only" changes anything here; the Exclusive and Shared Read modes of SQL
            // Server Compact are treated like Read Write.
            if (b.TryGetValue("File Mode", out v))
                r.ReadOnly = string.Equals(Convert.ToString(v, CultureInfo.InvariantCulture).Trim(), "Read Only", StringComparison.OrdinalIgnoreCase);
            // SQLite's Default Timeout counts whole seconds, so milliseconds are rounded up: a
            // lock timeout of 500 ms becomes 1 second and 2500 ms becomes 3, where SQL Server
            // Compact waits the exact time.
            if (b.TryGetValue("SSCE:Default Lock Timeout", out v))
                r.LockTimeoutSeconds = (int)Math.Ceiling(long.Parse(Convert.ToString(v, CultureInfo.InvariantCulture).Trim(), CultureInfo.InvariantCulture) / 1000.0);
            if (b.TryGetValue("Max Database Size", out v))
                r.MaxSizeMB = long.Parse(Convert.ToString(v, CultureInfo.InvariantCulture).Trim(), CultureInfo.InvariantCulture);
            foreach (var key in new[] { "Password", "SSCE:Database Password" })
                if (b.TryGetValue(key, out v) && !string.IsNullOrEmpty(Convert.ToString(v, CultureInfo.InvariantCulture)))
                    r.HasPassword = true;
            return r;
        }

        public string ToSqlite(bool create)
        {
            var b = new DbConnectionStringBuilder();
            b["Data Source"] = Path;
            b["FailIfMissing"] = create ? "False" : "True";
            b["BinaryGUID"] = "True";
            b["Pooling"] = "False";
            // A journal and an fsync per commit; no WAL, since DeleteDatabase deletes the .sdf only.
            b["Synchronous"] = "Full";
            b["Journal Mode"] = "Delete";
            b["Default Timeout"] = LockTimeoutSeconds.ToString(CultureInfo.InvariantCulture);
            if (ReadOnly && !create) b["Read Only"] = "True";
            return b.ToString();
        }
    }

    /// <summary>Rewrites the SQL CE dialect that the plug-in and LINQ to SQL send into SQLite.</summary>
    internal static class SqlCeDialect
    {
        private const RegexOptions Opts = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline;

        private static readonly Regex LeadingTop = new Regex(@"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s*(?:\(\s*(\d+|@\w+)\s*\)|(\d+))", Opts);
        private static readonly Regex OtherTop = new Regex(@"\bTOP\s*[(\d]", Opts);
        private static readonly Regex AlterColumn = new Regex(@"^\s*ALTER\s+TABLE\b.*\bALTER\s+COLUMN\b", Opts);
        private static readonly Regex InfoSchemaColumns = new Regex(@"\[?\binformation_schema\]?\s*\.\s*\[?columns\b\]?", Opts);

        private const string ColumnsView =
            "(SELECT m.name COLLATE NOCASE AS TABLE_NAME, p.name COLLATE NOCASE AS COLUMN_NAME, " +
            "p.cid + 1 AS ORDINAL_POSITION, p.dflt_value AS COLUMN_DEFAULT, " +
            "CASE WHEN p.\"notnull\" = 1 OR p.pk > 0 THEN 'NO' ELSE 'YES' END COLLATE NOCASE AS IS_NULLABLE, " +
            "lower(p.type) AS DATA_TYPE " +
            "FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table')";

        public static string Translate(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            // SQL Server Compact accepts ALTER TABLE ... ALTER COLUMN, but this stub throws
            // SqlCeException for it, because the rewrite to SQLite has no counterpart for changing
            // a column.
            if (AlterColumn.IsMatch(sql)) throw new SqlCeException("ALTER COLUMN not supported");

            var top = LeadingTop.Match(sql);
            if (top.Success)
            {
                var limit = top.Groups[2].Success ? top.Groups[2].Value : top.Groups[3].Value;
                var rest = sql.Substring(top.Length).TrimEnd();
                var semicolon = rest.EndsWith(";", StringComparison.Ordinal);
                if (semicolon) rest = rest.Substring(0, rest.Length - 1).TrimEnd();
                sql = top.Groups[1].Value + rest + " LIMIT " + limit + (semicolon ? ";" : "");
            }
            if (OtherTop.IsMatch(sql)) throw new SqlCeException("TOP is supported only at the start of a SELECT.");

            return InfoSchemaColumns.Replace(sql, ColumnsView);
        }
    }
}
