/*
 * Turns rows of the shared content table into NetworkHomePage objects. The row overload copies
 * fixed columns into properties, and the two DataTable overloads call it either for every row or
 * for the first row only. Each column is read by name with no existence check, so a table lacking
 * any listed column makes the row overload throw.
 */
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data {
	public static class DataTableExtensionsNetworkHomePage {
		public static List<NetworkHomePage> ToNetworkHomePages(this DataTable table) {
			List<NetworkHomePage> items = new List<NetworkHomePage>();

			foreach (DataRow row in table.Rows) {
				items.Add(row.ToNetworkHomePage());
			}

			return items;
		}

		/// <summary>
		/// Returns null for an empty table rather than throwing, and ignores any rows after the
		/// first.
		/// </summary>
		public static NetworkHomePage ToNetworkHomePage(this DataTable table) {
			if (table.Rows.Count > 0) {
				return (table.Rows[0].ToNetworkHomePage());
			} else {
				return null;
			}
		}

		public static NetworkHomePage ToNetworkHomePage(this DataRow row) {
			NetworkHomePage item = new NetworkHomePage();

			/* mapping for Content table */
				item.id = ObjectExtensions.ToInt(row["id"], 0);
				// In this method the string fields use ToString, so a DBNull cell becomes an empty
				// string rather than null. The int and date fields go through ObjectExtensions,
				// with 0 passed as the int fallback.
				item.website = ObjectExtensions.ToInt(row["intData2"], 0);
				item.cms_name = row["LinkLine"].ToString();
				item.cms_description = row["StringData1"].ToString();
				item.keywords = row["Keywords"].ToString();
				item.display_name_headline = row["Headline"].ToString();
				item.template_filename = row["StringData9"].ToString();
				item.sub_title = row["SubTitle"].ToString();
				item.meta_title = row["Title"].ToString();
				item.meta_description = row["StringData2"].ToString();
				item.friendly_url = row["Filename"].ToString();
				item.link_headline = row["LargeSubhead"].ToString();
				item.teaser = row["Largesubhead1"].ToString();
				item.listing_type = row["PhotoCaption"].ToString();
				item.listing_order = row["StringData10"].ToString();
				item.listing_layout = row["City"].ToString();
				item.feed_url = row["StringData3"].ToString();
				item.story = row["Story"].ToString();
				item.javascript = row["StringData11"].ToString();
				item.is_active = ObjectExtensions.ToInt(row["Archived"], 0);
				item.startpublishdate = ObjectExtensions.ToDate(row["StartPublishDate"]);
				item.endpublishdate = ObjectExtensions.ToDate(row["EndPublishDate"]);
				item.createdate = ObjectExtensions.ToDate(row["CreateDate"]);
				item.modifydate = ObjectExtensions.ToDate(row["ModifyDate"]);

			return item;
		}
	}
}
