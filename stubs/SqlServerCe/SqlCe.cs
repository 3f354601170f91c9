// Stand-in for SQL Server Compact 3.5 under LINQ to SQL, passing each call on to SQLite.
using System.Collections;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeProviderFactory : DbProviderFactory
	{
		public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

		public override DbConnection CreateConnection() => new SqlCeConnection();
	}

	public class SqlCeEngine
	{
		readonly string dataSource;

		public SqlCeEngine(string connectionString) => dataSource = new SqliteConnectionStringBuilder(connectionString).DataSource;

		public void CreateDatabase()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dataSource)));
			// CreateFile writes an empty file even over an existing one, where SQL Server Compact
			// refuses to create an existing database.
			SqliteConnection.CreateFile(dataSource);
		}
	}

	public class SqlCeConnection : DbConnection
	{
		internal readonly SqliteConnection Inner = new SqliteConnection();

		public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }
		public override string Database => Inner.Database;
		public override string DataSource => Inner.DataSource;
		public override string ServerVersion => Inner.ServerVersion;
		public override ConnectionState State => Inner.State;
		public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
		public override void Close() => Inner.Close();
		public override void Open() => Inner.Open();
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => new SqlCeTransaction { Connection = this, Inner = Inner.BeginTransaction() };
		protected override DbCommand CreateDbCommand() => new SqlCeCommand { Connection = this };
	}

	public class SqlCeTransaction : DbTransaction
	{
		internal SqliteTransaction Inner;
		internal SqlCeConnection Connection;

		protected override DbConnection DbConnection => Connection;
		public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
		public override void Commit() => Inner.Commit();
		public override void Rollback() => Inner.Rollback();
	}

	public class SqlCeCommand : DbCommand
	{
		readonly SqliteCommand inner = new SqliteCommand();
		SqlCeConnection connection;
		SqlCeTransaction transaction;

		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; }
		/// <summary>
		/// Kept but never handed to SQLite, so every command runs as text; SQL Server Compact also
		/// runs TableDirect commands.
		/// </summary>
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		protected override DbConnection DbConnection { get => connection; set => connection = (SqlCeConnection)value; }
		protected override DbTransaction DbTransaction { get => transaction; set => transaction = (SqlCeTransaction)value; }
		protected override DbParameterCollection DbParameterCollection => inner.Parameters;
		public override void Cancel() => inner.Cancel();
		public override void Prepare() { }
		protected override DbParameter CreateDbParameter() => inner.CreateParameter();
		public override object ExecuteScalar() => Sqlite().ExecuteScalar();
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => new SqlCeDataReader { Inner = Sqlite().ExecuteReader(behavior) };

		// SQL Compact keeps foreign keys as separate constraints, which SQLite cannot add afterwards.
		public override int ExecuteNonQuery() => Regex.IsMatch(CommandText, @"(?s)^ALTER TABLE .* FOREIGN KEY") ? 0 : Sqlite().ExecuteNonQuery();

		/// <summary>
		/// Only these rewrites are made, so any other SQL Server Compact syntax reaches SQLite as
		/// is: the identity read becomes last_insert_rowid(), a BigInt IDENTITY column becomes
		/// INTEGER PRIMARY KEY AUTOINCREMENT with the separate key constraint dropped so the table
		/// has one primary key, and SELECT TOP (1) [t0].[Name] FROM [Contact] AS [t0] becomes
		/// SELECT [t0].[Name] FROM [Contact] AS [t0] LIMIT 1.
		/// </summary>
		SqliteCommand Sqlite()
		{
			string sql = CommandText.Replace("CONVERT(BigInt,@@IDENTITY)", "last_insert_rowid()");
			if (sql.Contains("IDENTITY"))
				sql = Regex.Replace(sql.Replace("BigInt NOT NULL IDENTITY", "INTEGER PRIMARY KEY AUTOINCREMENT"), @",\s*CONSTRAINT \[\w+\] PRIMARY KEY \(\[\w+\]\)", "");
			var top = Regex.Match(sql, @"^SELECT TOP \((\d+)\)");
			if (top.Success)
				sql = "SELECT" + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
			inner.CommandText = sql;
			inner.Connection = connection.Inner;
			inner.Transaction = transaction?.Inner;
			return inner;
		}
	}

	public class SqlCeDataReader : DbDataReader
	{
		internal SqliteDataReader Inner;

		public override int Depth => Inner.Depth;
		public override int FieldCount => Inner.FieldCount;
		public override bool HasRows => Inner.HasRows;
		public override bool IsClosed => Inner.IsClosed;
		public override int RecordsAffected => Inner.RecordsAffected;
		public override object this[int ordinal] => Inner[ordinal];
		public override object this[string name] => Inner[name];
		public override bool GetBoolean(int ordinal) => Inner.GetBoolean(ordinal);
		public override byte GetByte(int ordinal) => Inner.GetByte(ordinal);
		public override long GetBytes(int ordinal, long offset, byte[] buffer, int at, int length) => Inner.GetBytes(ordinal, offset, buffer, at, length);
		public override char GetChar(int ordinal) => Inner.GetChar(ordinal);
		public override long GetChars(int ordinal, long offset, char[] buffer, int at, int length) => Inner.GetChars(ordinal, offset, buffer, at, length);
		public override string GetDataTypeName(int ordinal) => Inner.GetDataTypeName(ordinal);
		public override DateTime GetDateTime(int ordinal) => Inner.GetDateTime(ordinal);
		public override decimal GetDecimal(int ordinal) => Inner.GetDecimal(ordinal);
		public override double GetDouble(int ordinal) => Inner.GetDouble(ordinal);
		public override IEnumerator GetEnumerator() => Inner.GetEnumerator();
		public override Type GetFieldType(int ordinal) => Inner.GetFieldType(ordinal);
		public override float GetFloat(int ordinal) => Inner.GetFloat(ordinal);
		public override Guid GetGuid(int ordinal) => Inner.GetGuid(ordinal);
		public override short GetInt16(int ordinal) => Inner.GetInt16(ordinal);
		public override int GetInt32(int ordinal) => Inner.GetInt32(ordinal);
		public override long GetInt64(int ordinal) => Inner.GetInt64(ordinal);
		public override string GetName(int ordinal) => Inner.GetName(ordinal);
		public override int GetOrdinal(string name) => Inner.GetOrdinal(name);
		public override string GetString(int ordinal) => Inner.GetString(ordinal);
		public override object GetValue(int ordinal) => Inner.GetValue(ordinal);
		public override int GetValues(object[] values) => Inner.GetValues(values);
		public override bool IsDBNull(int ordinal) => Inner.IsDBNull(ordinal);
		public override bool NextResult() => Inner.NextResult();
		public override bool Read() => Inner.Read();
		public override void Close() => Inner.Close();
	}
}
