/*
 * Declares the ZALTEREX_Lake record and maps content-table rows onto it. Besides the shared page
 * fields, it carries four int links read from intData3, intData4, intdata5 and intdata6. Mapping
 * always goes through the row overload, which reads every column without a presence check, so a
 * table lacking a column throws rather than leaving a default.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data {
	public class ZALTEREX_Lake {
		/// <summary>
		/// Category is 410 for the type, shared by all instances and never read from a row.
		/// </summary>
		public static int Category { get { return 410; } }
		public int id { get; set; }
		public int website { get; set; }
		public string cms_name { get; set; }
		public string cms_description { get; set; }
		public string keywords { get; set; }
		public string display_name_headline { get; set; }
		public string template_filename { get; set; }
		public string sub_title { get; set; }
		public string meta_title { get; set; }
		public string meta_description { get; set; }
		public string friendly_url { get; set; }
		public string link_headline { get; set; }
		public string teaser { get; set; }
		/// <summary>
		/// event_id, event_round_id, event_day_id and event_day_id_optional are plain ints; ToInt
		/// is passed 0 as the fallback for each.
		/// </summary>
		public int event_id { get; set; }
		public int event_round_id { get; set; }
		public int event_day_id { get; set; }
		public int event_day_id_optional { get; set; }
		public int is_active { get; set; }
		public DateTime startpublishdate { get; set; }
		public DateTime endpublishdate { get; set; }
		public DateTime createdate { get; set; }
		public DateTime modifydate { get; set; }
	}
}

namespace Elsavel.Data {
	/// <summary>
	/// Row-to-ZALTEREX_Lake mapping plus list and single-item helpers over a DataTable.
	/// </summary>
	public static class DataTableExtensionsZALTEREX_Lake {
		/// <summary>
		/// Maps rows in table order; an empty table yields an empty list.
		/// </summary>
		public static List<ZALTEREX_Lake> ToZALTEREX_Lakes(this DataTable table) {
			List<ZALTEREX_Lake> items = new List<ZALTEREX_Lake>();

			foreach (DataRow row in table.Rows) {
				items.Add(row.ToZALTEREX_Lake());
			}

			return items;
		}

		/// <summary>
		/// Returns null for an empty table and ignores rows after the first.
		/// </summary>
		public static ZALTEREX_Lake ToZALTEREX_Lake(this DataTable table) {
			if (table.Rows.Count > 0) {
				return (table.Rows[0].ToZALTEREX_Lake());
			} else {
				return null;
			}
		}

		public static ZALTEREX_Lake ToZALTEREX_Lake(this DataRow row) {
			ZALTEREX_Lake item = new ZALTEREX_Lake();

			/* mapping for Content table */
				item.id = ObjectExtensions.ToInt(row["id"], 0);
				item.website = ObjectExtensions.ToInt(row["intData2"], 0);
				item.cms_name = row["LinkLine"].ToString();
				item.cms_description = row["StringData1"].ToString();
				item.keywords = row["Keywords"].ToString();
				item.display_name_headline = row["Headline"].ToString();
				// template_filename comes from StringData9 and meta_description from StringData2.
				// These are the same columns the event and home-page mappers use for these fields.
				item.template_filename = row["StringData9"].ToString();
				item.sub_title = row["SubTitle"].ToString();
				item.meta_title = row["Title"].ToString();
				item.meta_description = row["StringData2"].ToString();
				item.friendly_url = row["Filename"].ToString();
				item.link_headline = row["LargeSubhead"].ToString();
				item.teaser = row["Largesubhead1"].ToString();
				item.event_id = ObjectExtensions.ToInt(row["intData3"], 0);
				item.event_round_id = ObjectExtensions.ToInt(row["intData4"], 0);
				// The lowercase names intdata5 and intdata6 still resolve, because DataTable
				// column lookup falls back to case-insensitive matching.
				item.event_day_id = ObjectExtensions.ToInt(row["intdata5"], 0);
				item.event_day_id_optional = ObjectExtensions.ToInt(row["intdata6"], 0);
				item.is_active = ObjectExtensions.ToInt(row["Archived"], 0);
				item.startpublishdate = ObjectExtensions.ToDate(row["StartPublishDate"]);
				item.endpublishdate = ObjectExtensions.ToDate(row["EndPublishDate"]);
				item.createdate = ObjectExtensions.ToDate(row["CreateDate"]);
				item.modifydate = ObjectExtensions.ToDate(row["ModifyDate"]);

			return item;
		}
	}
}
