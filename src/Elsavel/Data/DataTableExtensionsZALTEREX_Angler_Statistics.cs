/*
 * Converts content-table rows into ZALTEREX_Angler_Statistics counts. The list overload maps every
 * row and the table overload maps only the first; both go through the row overload. Columns are
 * indexed without a presence check, so every name used below must exist in the source table.
 */
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data {
	/// <summary>
	/// Maps content-table rows to ZALTEREX_Angler_Statistics. The generic content columns (intData,
	/// StringData, Photo*) are reused here under their own meanings, so each column's meaning holds
	/// only for this mapping.
	/// </summary>
	public static class DataTableExtensionsZALTEREX_Angler_Statistics {
		/// <summary>
		/// Returns an empty list for an empty table; output order follows table.Rows.
		/// </summary>
		public static List<ZALTEREX_Angler_Statistics> ToZALTEREX_Angler_Statisticss(this DataTable table) {
			List<ZALTEREX_Angler_Statistics> items = new List<ZALTEREX_Angler_Statistics>();

			foreach (DataRow row in table.Rows) {
				items.Add(row.ToZALTEREX_Angler_Statistics());
			}

			return items;
		}

		/// <summary>
		/// Returns null when there are no rows.
		/// </summary>
		public static ZALTEREX_Angler_Statistics ToZALTEREX_Angler_Statistics(this DataTable table) {
			if (table.Rows.Count > 0) {
				return (table.Rows[0].ToZALTEREX_Angler_Statistics());
			} else {
				return null;
			}
		}

		public static ZALTEREX_Angler_Statistics ToZALTEREX_Angler_Statistics(this DataRow row) {
			ZALTEREX_Angler_Statistics item = new ZALTEREX_Angler_Statistics();

			/* mapping for Content table */
				item.id = ObjectExtensions.ToInt(row["id"], 0);
				item.website = ObjectExtensions.ToInt(row["intData2"], 0);
				item.cms_name = row["LinkLine"].ToString();
				item.cms_description = row["StringData1"].ToString();
				item.keywords = row["Keywords"].ToString();
				// Angler holds an int from intData1 rather than a name. Each count below uses
				// ToInt with 0 as the fallback.
				item.Angler = ObjectExtensions.ToInt(row["intData1"], 0);
				item.Total_ZALTEREX_Events = ObjectExtensions.ToInt(row["intData3"], 0);
				item.Cup_Apperances = ObjectExtensions.ToInt(row["intData4"], 0);
				// intdata5 and intdata6 are written in lowercase while their neighbours use
				// intData. DataTable lookup falls back to case-insensitive matching, so both
				// resolve to the same columns.
				item.Select_Apperances = ObjectExtensions.ToInt(row["intdata5"], 0);
				item.Championship_Apperances = ObjectExtensions.ToInt(row["intdata6"], 0);
				item.World_Championship_Apperances = ObjectExtensions.ToInt(row["intData7"], 0);
				item.First_Place_Finishes = ObjectExtensions.ToInt(row["intData8"], 0);
				item.Second_Place_Finishes = ObjectExtensions.ToInt(row["intData9"], 0);
				item.Third_Place_Finishes = ObjectExtensions.ToInt(row["intData10"], 0);
				// Total weight is split across two int columns: pounds from PhotoHeight and ounces
				// from PhotoWidth. For example, 12 lb 8 oz arrives as 12 and 8, not as one figure.
				item.Total_Weight_Pounds = ObjectExtensions.ToInt(row["PhotoHeight"], 0);
				item.Total_Weight_Ounces = ObjectExtensions.ToInt(row["PhotoWidth"], 0);
				item.Total_Wins = ObjectExtensions.ToInt(row["PhotoHeight1"], 0);
				item.is_active = ObjectExtensions.ToInt(row["Archived"], 0);
				item.startpublishdate = ObjectExtensions.ToDate(row["StartPublishDate"]);
				item.endpublishdate = ObjectExtensions.ToDate(row["EndPublishDate"]);
				item.createdate = ObjectExtensions.ToDate(row["CreateDate"]);
				item.modifydate = ObjectExtensions.ToDate(row["ModifyDate"]);

			return item;
		}
	}
}
