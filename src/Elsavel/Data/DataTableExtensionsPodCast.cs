/*
 * Converts content-table rows into PodCast objects through one row overload, which the list and
 * first-row overloads reuse. Every column is read by name with no existence check, so a missing
 * column throws.
 */
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data {
	public static class DataTableExtensionsPodCast {
		public static List<PodCast> ToPodCasts(this DataTable table) {
			List<PodCast> items = new List<PodCast>();

			foreach (DataRow row in table.Rows) {
				items.Add(row.ToPodCast());
			}

			return items;
		}

		/// <summary>
		/// Returns null on an empty table; otherwise only row 0 is mapped.
		/// </summary>
		public static PodCast ToPodCast(this DataTable table) {
			if (table.Rows.Count > 0) {
				return (table.Rows[0].ToPodCast());
			} else {
				return null;
			}
		}

		public static PodCast ToPodCast(this DataRow row) {
			PodCast item = new PodCast();

			/* mapping for Content table */
				item.id = ObjectExtensions.ToInt(row["id"], 0);
				item.website = ObjectExtensions.ToInt(row["intData2"], 0);
				item.cms_name = row["LinkLine"].ToString();
				item.cms_description = row["StringData1"].ToString();
				item.keywords = row["Keywords"].ToString();
				item.display_name_headline = row["Headline"].ToString();
				item.meta_page_title = row["Title"].ToString();
				item.meta_description = row["StringData2"].ToString();
				item.friendly_url = row["Filename"].ToString();
				item.link_headline = row["LargeSubhead"].ToString();
				item.teaser = row["Largesubhead1"].ToString();
				item.hero_image_url = row["PhotoUrl"].ToString();
				item.thumbnail_image_url = row["PhotoUrl1"].ToString();
				item.media_type = row["StringData3"].ToString();
				// The media URL comes from the URL column and its type from StringData3. Both are
				// read as strings, so a DBNull cell becomes empty.
				item.media_url = row["URL"].ToString();
				// episode_number and show are read as ints from intData4 and intData1, with 0
				// given as the fallback.
				item.episode_number = ObjectExtensions.ToInt(row["intData4"], 0);
				item.show = ObjectExtensions.ToInt(row["intData1"], 0);
				item.is_active = ObjectExtensions.ToInt(row["Archived"], 0);
				item.startpublishdate = ObjectExtensions.ToDate(row["StartPublishDate"]);
				item.endpublishdate = ObjectExtensions.ToDate(row["EndPublishDate"]);
				item.createdate = ObjectExtensions.ToDate(row["CreateDate"]);
				item.modifydate = ObjectExtensions.ToDate(row["ModifyDate"]);

			return item;
		}
	}
}
