/*
 * Fluent wrapper for calling a SQL Server stored procedure: callers construct it with a name,
 * chain Parameter and optional Cache or CacheRefresh calls, then call GetTable for rows or Execute
 * for the affected-row count. GetTable can return a DataTable from the cache under a given key, or
 * under a key built from the procedure name and parameter values, and it stores fresh results
 * there. CacheRefresh skips the lookup but still stores the new result. The cached flag is cleared
 * after a cache hit or a store, so a reused instance goes to the database unless Cache is called
 * again.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
namespace Elsavel.Data {

	public class Sproc {
		private string name;
		private string connectionString;
		private List<SqlParameter> parameters = new List<SqlParameter>();
		private ICache cache;
		private string cacheKey;
		private DateTime cacheExpiration;
		private bool cached;
		private bool cacheRefresh;

		public Sproc(string name, string connectionString = null, ICache cache = null) {
			this.name = name;
			// When no connection string is passed, the ConnectionString app setting is used; when
			// no cache is passed, a new AspNetCache is used.
			if (connectionString == null) connectionString = ConfigurationManager.AppSettings["ConnectionString"];
			this.connectionString = connectionString;
			if (cache == null) cache = new AspNetCache();
			this.cache = cache;
		}

		public Sproc Parameter(string name, object value) {
			this.parameters.Add(new SqlParameter(name, value));
			return this;
		}

		private string buildCacheKey() {
			var key = name;
			foreach (var parameter in parameters) key += "+" + parameter.ParameterName + "+" + ((parameter.Value == null) ? "" : parameter.Value.ToString());
			return key;
		}

		public Sproc Cache(string key, DateTime expiration) {
			this.cached = true;
			this.cacheKey = key;
			this.cacheExpiration = expiration;
			return this;
		}

		/// <summary>
		/// With no explicit key, GetTable builds one from the name and parameters at the time it
		/// runs.
		/// </summary>
		public Sproc Cache(DateTime expiration) {
			this.cached = true;
			this.cacheExpiration = expiration;
			return this;
		}

		public Sproc CacheRefresh(string key, DateTime expiration) {
			Cache(key, expiration);
			this.cacheRefresh = true;
			return this;
		}

		public Sproc CacheRefresh(DateTime expiration) {
			Cache(expiration);
			this.cacheRefresh = true;
			return this;
		}

		public System.Data.DataTable GetTable() {
			string key = null;
			if (cached) {
				key = cacheKey == null ? buildCacheKey() : cacheKey;
				if (!cacheRefresh) {
					var cachedTable = cache.Get(key);
					if (cachedTable != null) {
						// Only the cached flag is reset on a hit; an explicit cacheKey stays set
						// for later calls.
						cached = false;
						return (System.Data.DataTable)cachedTable;
					} 
				}
			}
			using (var cn = new System.Data.SqlClient.SqlConnection(connectionString)) {
				using (var cmd = cn.CreateCommand()) {
					cmd.CommandText = name;
					cmd.CommandType = System.Data.CommandType.StoredProcedure;
					var retVal = new System.Data.DataTable();
					cn.Open();
					foreach (var parameter in parameters) {
						// scrub changes the stored parameter itself, and that happens after the
						// cache key has been built.
						scrub(parameter);
						// Clones are added because a SqlParameter can belong to only one command's
						// parameter collection, which lets the stored list be reused across calls.
						cmd.Parameters.Add((SqlParameter)((ICloneable)parameter).Clone());
					}
					using (var reader = cmd.ExecuteReader()) {
						retVal.Load(reader);
					}
					if (cached) {
						cache.Set(key, retVal, cacheExpiration);
						cached = false;
						cacheRefresh = false;
						cacheKey = null;
					}
					return retVal;
				}
			}
		}

		public int Execute() {
			int returnValue = -1;
			using (var cn = new System.Data.SqlClient.SqlConnection(connectionString)) {
				cn.Open();
				var cmd = cn.CreateCommand();
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.CommandText = name;
				foreach (var parameter in parameters) {
					scrub(parameter);
					cmd.Parameters.Add((SqlParameter)((ICloneable)parameter).Clone());
				}
				returnValue = cmd.ExecuteNonQuery();
			}
			return returnValue;
		}

		private void scrub(SqlParameter parameter) {
			// SQL Server datetime cannot hold years before 1753, so any earlier set DateTime, such
			// as default(DateTime), is sent as 1 January 1900.
			if (parameter.Value.IsSet() && parameter.Value.GetType() == typeof(DateTime) && ((DateTime)parameter.Value).Year < 1753) parameter.Value = new DateTime(1900, 1, 1);
			// String-typed parameters with a null value are sent as DBNull.
			if (parameter.DbType == System.Data.DbType.String && parameter.Value == null) parameter.Value = System.DBNull.Value;
		}
	}

}
