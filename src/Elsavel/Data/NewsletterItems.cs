/*
 * Defines the NewsletterItems record and maps content-table rows onto it. The row overload copies
 * Headline, SmallSubhead and StringData2 through StringData7 into item fields, while the list and
 * first-row overloads only decide which rows are mapped. Category is a constant on the type, not
 * part of the row.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data {
	public class NewsletterItems {
		/// <summary>
		/// Fixed at 324 for every instance.
		/// </summary>
		public static int Category { get { return 324; } }
		public int id { get; set; }
		public int website { get; set; }
		public string cms_name { get; set; }
		public string cms_description { get; set; }
		public string keywords { get; set; }
		public string Headline { get; set; }
		public string SubHeadline { get; set; }
		public string ItemType { get; set; }
		public string Teaser { get; set; }
		public string ItemImageSrc { get; set; }
		public string ItemURL { get; set; }
		public string ButtonImageSrc { get; set; }
		public string ButtonText { get; set; }
		public DateTime startpublishdate { get; set; }
		public DateTime endpublishdate { get; set; }
		public DateTime createdate { get; set; }
		public DateTime modifydate { get; set; }
		public int Archived { get; set; }
	}
}

namespace Elsavel.Data {
	public static class DataTableExtensionsNewsletterItems {
		/// <summary>
		/// Each row becomes one NewsletterItems, in table order; an empty table returns an empty
		/// list.
		/// </summary>
		public static List<NewsletterItems> ToNewsletterItemss(this DataTable table) {
			List<NewsletterItems> items = new List<NewsletterItems>();

			foreach (DataRow row in table.Rows) {
				items.Add(row.ToNewsletterItems());
			}

			return items;
		}

		/// <summary>
		/// Returns null for an empty table; only the first row is mapped.
		/// </summary>
		public static NewsletterItems ToNewsletterItems(this DataTable table) {
			if (table.Rows.Count > 0) {
				return (table.Rows[0].ToNewsletterItems());
			} else {
				return null;
			}
		}

		public static NewsletterItems ToNewsletterItems(this DataRow row) {
			NewsletterItems item = new NewsletterItems();

				/* mapping for Content table */
				item.id = ObjectExtensions.ToInt(row["id"], 0);
				item.website = ObjectExtensions.ToInt(row["intData2"], 0);
				item.cms_name = row["LinkLine"].ToString();
				item.cms_description = row["StringData1"].ToString();
				item.keywords = row["Keywords"].ToString();
				item.Headline = row["Headline"].ToString();
				// SubHeadline reads SmallSubhead, not the SubTitle column that other content
				// mappers use.
				item.SubHeadline = row["SmallSubhead"].ToString();
				item.ItemType = row["StringData2"].ToString();
				// Teaser comes from StringData3 here. StringData columns carry different fields in
				// each mapper, so column positions cannot be copied between types.
				item.Teaser = row["StringData3"].ToString();
				item.ItemImageSrc = row["StringData4"].ToString();
				item.ItemURL = row["StringData5"].ToString();
				item.ButtonImageSrc = row["StringData6"].ToString();
				item.ButtonText = row["StringData7"].ToString();
				item.startpublishdate = ObjectExtensions.ToDate(row["StartPublishDate"]);
				item.endpublishdate = ObjectExtensions.ToDate(row["EndPublishDate"]);
				item.createdate = ObjectExtensions.ToDate(row["CreateDate"]);
				item.modifydate = ObjectExtensions.ToDate(row["ModifyDate"]);
				// Archived is kept under its own name and converted by ToInt, with 0 as the
				// fallback.
				item.Archived = ObjectExtensions.ToInt(row["Archived"], 0);

			return item;
		}
	}
}
