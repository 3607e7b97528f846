/*
 * Builds Personality_Host objects from content-table rows. ToPersonality_Hosts maps each row in
 * order, the table-level ToPersonality_Host maps only the first row, and the row-level overload
 * does the column-to-property copy. Columns are indexed directly, so every column named in the row
 * overload must exist in the table.
 */
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data {
	public static class DataTableExtensionsPersonality_Host {
		public static List<Personality_Host> ToPersonality_Hosts(this DataTable table) {
			List<Personality_Host> items = new List<Personality_Host>();

			foreach (DataRow row in table.Rows) {
				items.Add(row.ToPersonality_Host());
			}

			return items;
		}

		/// <summary>
		/// An empty table yields null, so callers must check the result before using it.
		/// </summary>
		public static Personality_Host ToPersonality_Host(this DataTable table) {
			if (table.Rows.Count > 0) {
				return (table.Rows[0].ToPersonality_Host());
			} else {
				return null;
			}
		}

		public static Personality_Host ToPersonality_Host(this DataRow row) {
			Personality_Host item = new Personality_Host();

			/* mapping for Content table */
				item.id = ObjectExtensions.ToInt(row["id"], 0);
				item.website = ObjectExtensions.ToInt(row["intData2"], 0);
				item.cms_name = row["LinkLine"].ToString();
				item.cms_description = row["StringData1"].ToString();
				item.keywords = row["Keywords"].ToString();
				item.display_name_headline = row["Headline"].ToString();
				// First and last name come from StringData4 and StringData5. These generic columns
				// carry other data in other mappers, so a change here affects only this type.
				item.first_name = row["StringData4"].ToString();
				item.last_name = row["StringData5"].ToString();
				item.sub_title = row["SubTitle"].ToString();
				item.meta_title = row["Title"].ToString();
				item.meta_description = row["StringData2"].ToString();
				item.friendly_url = row["Filename"].ToString();
				item.link_headline = row["LargeSubhead"].ToString();
				item.teaser = row["Largesubhead1"].ToString();
				// The three image URLs come from PhotoUrl, PhotoUrl1 and PhotoUrl2, in that order.
				// DBNull cells become empty strings.
				item.hero_image_url = row["PhotoUrl"].ToString();
				item.thumbnail_image_url = row["PhotoUrl1"].ToString();
				item.cutout_image_url = row["PhotoUrl2"].ToString();
				item.photo_caption = row["PhotoCaption"].ToString();
				item.personality_type = row["StringData3"].ToString();
				item.story = row["Story"].ToString();
				item.is_active = ObjectExtensions.ToInt(row["Archived"], 0);
				item.startpublishdate = ObjectExtensions.ToDate(row["StartPublishDate"]);
				item.endpublishdate = ObjectExtensions.ToDate(row["EndPublishDate"]);
				item.createdate = ObjectExtensions.ToDate(row["CreateDate"]);
				item.modifydate = ObjectExtensions.ToDate(row["ModifyDate"]);

			return item;
		}
	}
}
