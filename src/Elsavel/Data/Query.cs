/*
 * Runs parameterised SQL Server commands with fluent setup: construct with the SQL, chain
 * Parameter and optionally Cache, then call GetTable for rows or Execute for a row count. A key
 * set by Cache is used by the next GetTable only. That call returns the cached table or loads and
 * stores a fresh one, then clears the key.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections.Generic;

namespace Elsavel.Data {

	public class Query {
		private string sql;
		private string connectionString;
		private List<SqlParameter> parameters = new List<SqlParameter>();
		private string cacheKey = null;
		private ICache cache;
		private DateTime cacheExpiration;

		/// <summary>
		/// A null connection string falls back to the ConnectionString app setting, and a null
		/// cache falls back to a new AspNetCache.
		/// </summary>
		public Query(string sql, string connectionString = null, ICache cache = null) {
			this.sql = sql;

			if(connectionString == null)
				connectionString = ConfigurationManager.AppSettings["ConnectionString"];
			this.connectionString = connectionString;

			if(cache == null)
				cache = new AspNetCache();
			this.cache = cache;
		}

		public Query Parameter(string name, object value) {
			parameters.Add(new SqlParameter(name, value));
			return this;
		}

		public Query Cache(string key, DateTime expiration) {
			this.cacheKey = key;
			this.cacheExpiration = expiration;
			return this;
		}

		public DataTable GetTable() {

			// A cache hit returns the stored table without opening a connection.
			if(cacheKey.IsSet()) {
				object cachedResult = cache.Get(cacheKey);
				if(cachedResult != null) {
					this.cacheKey = null;
					return (DataTable)cachedResult;
				}
			}

			IDbConnection connection = createConnection();
			IDbCommand command = connection.CreateCommand();
			command.CommandText = sql;
			IDataReader dataReader = null;

			DataTable table = new DataTable();
			try {
				connection.Open();
				foreach(SqlParameter parameter in parameters) {
					scrub(parameter);
					// Each parameter is cloned because a SqlParameter can belong to only one
					// command's collection; cloning lets the same Query run more than once.
					command.Parameters.Add(((ICloneable)parameter).Clone());
				}
				dataReader = command.ExecuteReader();
				table.Load(dataReader);
			}
			finally {
				// The connection is closed even when opening, binding or reading fails.
				if(connection.State != ConnectionState.Closed)
					connection.Close();
				if(dataReader != null)
					dataReader.Close();
			}

			if(cacheKey.IsSet()) {
				cache.Set(cacheKey, table, cacheExpiration);
				this.cacheKey = null;
			}

			return table;
		}

		public int Execute() {
			int recordsAffected = -1;
			using(IDbConnection connection = createConnection()) {
				connection.Open();
				IDbCommand command = connection.CreateCommand();
				command.CommandText = sql;
				foreach(SqlParameter parameter in parameters) {
					scrub(parameter);
					command.Parameters.Add(((ICloneable)parameter).Clone());
				}
				recordsAffected = command.ExecuteNonQuery();
			}
			return recordsAffected;
		}

		private void scrub(SqlParameter parameter) {
			if(parameter.Value.IsSet()) {
				// SQL Server datetime starts in 1753, so earlier dates are replaced; for example,
				// DateTime.MinValue, year 1, is sent as 1900-01-01.
				if(parameter.Value.GetType() == typeof(DateTime) && ((DateTime)parameter.Value).Year < 1753)
					parameter.Value = new DateTime(1900, 1, 1);
			}
			// A null string value is sent as DBNull.Value, giving SQL NULL.
			if(parameter.DbType == DbType.String && parameter.Value == null)
				parameter.Value = System.DBNull.Value;
		}

		private IDbConnection createConnection() {
			return new SqlConnection(connectionString);
		}
	}
}
