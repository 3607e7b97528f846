/*
 * Drops a stored procedure or table if one exists, or truncates a table, through the wrapped
 * Database. Each caller-given name is filtered before it is put into the SQL text.
 */
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Elsavel.Data
{
	public class AdminDatabase
	{
		private Database db;
		public AdminDatabase(Database db)
		{
			this.db = db;
		}
		private static string SafeName(string name)
		{
			// Null comes back unchanged. Otherwise each character other than a letter, digit, _,
			// ., [, ], # or $ is removed, so "dbo.[My Table]" becomes "dbo.[MyTable]".
			if (name == null) return name;
			return new string(name.Where(c => char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '[' || c == ']' || c == '#' || c == '$').ToArray());
		}
		public void DropSproc(string name)
		{
			db.Execute(@"IF EXISTS (SELECT * FROM sys.objects WHERE type='P' AND name ='{0}')
                     DROP PROCEDURE {0}".Plug(SafeName(name)));
		}
		public void DropTable(string name)
		{
			db.Execute(@"IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES 
                                WHERE TABLE_NAME = '{0}')
                     DROP TABLE {0}".Plug(SafeName(name)));
		}
		public void Truncate(string table)
		{
			db.Execute("TRUNCATE TABLE " + SafeName(table));
		}
	}

	
}
