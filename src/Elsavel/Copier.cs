using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Elsavel.Data
{
    /// <summary>Named connection strings beyond the default "ConnectionString" app setting.</summary>
    public static class ConnectionString
    {
        public static string Production { get { return ConfigurationManager.AppSettings["ProductionConnectionString"]; } }
    }

    /// <summary>
    /// Copies the rows that a SELECT finds in one database into the same table of another: each row
    /// replaces the row with the same key (the first column) in the target.
    /// </summary>
    public class Copier
    {
        private readonly string from, to, select, table;

        public Copier(string fromConnectionString, string toConnectionString, string select, string table)
        {
            from = fromConnectionString; to = toConnectionString; this.select = select; this.table = table;
        }

        public void Copy()
        {
            var rows = new DataTable();
            using (var adapter = new SqlDataAdapter(select, from)) adapter.Fill(rows);
            if (rows.Columns.Count == 0) return;
            var cols = rows.Columns.Cast<DataColumn>().ToList();
            string key = cols[0].ColumnName;
            string insert = "INSERT INTO " + table + " (" + string.Join(", ", cols.Select(c => "[" + c.ColumnName + "]")) + ") VALUES (" + string.Join(", ", cols.Select((c, i) => "@p" + i)) + ")";
            using (var connection = new SqlConnection(to))
            {
                connection.Open();
                foreach (DataRow row in rows.Rows)
                {
                    using (var delete = new SqlCommand("DELETE FROM " + table + " WHERE [" + key + "] = @key", connection))
                    {
                        delete.Parameters.AddWithValue("@key", row[0]);
                        delete.ExecuteNonQuery();
                    }
                    using (var command = new SqlCommand(insert, connection))
                    {
                        for (int i = 0; i < cols.Count; i++) command.Parameters.AddWithValue("@p" + i, row[i]);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
