/*
 * Holds the Parent_Region shape and the extensions that fill it from content-table rows, reusing
 * the common id, website, name, description, keywords, headline, title, archive and date columns.
 * The list and first-row overloads both route through the row overload. That overload indexes each
 * column directly, so it throws if one is absent.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data {
	public class Parent_Region {
		/// <summary>
		/// Category is a constant, 210, on the type itself and is not set from rows.
		/// </summary>
		public static int Category { get { return 210; } }
		public int id { get; set; }
		public int website { get; set; }
		public string cms_name { get; set; }
		public string cms_description { get; set; }
		public string keywords { get; set; }
		public string display_name_headline { get; set; }
		public string page_title { get; set; }
		public int is_active { get; set; }
		public DateTime startpublishdate { get; set; }
		public DateTime endpublishdate { get; set; }
		public DateTime createdate { get; set; }
		public DateTime modifydate { get; set; }
	}
}

namespace Elsavel.Data {
	public static class DataTableExtensionsParent_Region {
		public static List<Parent_Region> ToParent_Regions(this DataTable table) {
			List<Parent_Region> items = new List<Parent_Region>();

			foreach (DataRow row in table.Rows) {
				items.Add(row.ToParent_Region());
			}

			return items;
		}

		/// <summary>
		/// Returns null when the table is empty; later rows are ignored.
		/// </summary>
		public static Parent_Region ToParent_Region(this DataTable table) {
			if (table.Rows.Count > 0) {
				return (table.Rows[0].ToParent_Region());
			} else {
				return null;
			}
		}

		public static Parent_Region ToParent_Region(this DataRow row) {
			Parent_Region item = new Parent_Region();

			/* mapping for Content table */
				item.id = ObjectExtensions.ToInt(row["id"], 0);
				// website comes from intData2, as in the other content mappers.
				item.website = ObjectExtensions.ToInt(row["intData2"], 0);
				item.cms_name = row["LinkLine"].ToString();
				item.cms_description = row["StringData1"].ToString();
				item.keywords = row["Keywords"].ToString();
				item.display_name_headline = row["Headline"].ToString();
				item.page_title = row["Title"].ToString();
				// is_active receives the Archived column's value through ToInt, with 0 as the
				// fallback.
				item.is_active = ObjectExtensions.ToInt(row["Archived"], 0);
				item.startpublishdate = ObjectExtensions.ToDate(row["StartPublishDate"]);
				item.endpublishdate = ObjectExtensions.ToDate(row["EndPublishDate"]);
				item.createdate = ObjectExtensions.ToDate(row["CreateDate"]);
				item.modifydate = ObjectExtensions.ToDate(row["ModifyDate"]);

			return item;
		}
	}
}
