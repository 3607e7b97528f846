/*
 * Converts query results into SubGenreTopic objects. A whole table becomes a list, or a table
 * yields just its first row, and both paths go through the single-row mapper, which copies fixed,
 * named columns onto the properties.
 */
using System.Data;
using System.Collections.Generic;

namespace Elsavel.Data {
	public static class DataTableExtensionsSubGenreTopic {
		public static List<SubGenreTopic> ToSubGenreTopics(this DataTable table) {

			List<SubGenreTopic> subGenreTopics = new List<SubGenreTopic>();
			// Produces one object per row, in row order; an empty table gives an empty list, not
			// null.
			foreach(DataRow row in table.Rows)
				subGenreTopics.Add(ToSubGenreTopic(row));

			return subGenreTopics;
		}

		public static SubGenreTopic ToSubGenreTopic(this DataTable table) {
			// Any rows after the first are ignored.
			if(table.Rows.Count == 0)
				return null;
			else
				return ToSubGenreTopic(table.Rows[0]);
		}

		public static SubGenreTopic ToSubGenreTopic(this DataRow row) {
			SubGenreTopic subGenreTopic = new SubGenreTopic();
			// Every column named here must exist or the DataRow indexer throws; text columns
			// holding DBNull become empty strings through ToString.
			subGenreTopic.id = row["id"].ToInt();
			subGenreTopic.website = row["intData2"].ToInt();
			subGenreTopic.cms_name = row["LinkLine"].ToString();
			subGenreTopic.cms_description = row["StringData1"].ToString();
			subGenreTopic.keywords = row["Keywords"].ToString();
			subGenreTopic.display_name_headline = row["Headline"].ToString();
			subGenreTopic.page_title = row["Title"].ToString();
			subGenreTopic.url = row["URL"].ToString();
			subGenreTopic.meta_description = row["StringData2"].ToString();
			subGenreTopic.poster_image_url = row["PhotoUrl"].ToString();
			subGenreTopic.thumbnail_image_url = row["PhotoUrl1"].ToString();
			subGenreTopic.hero_image_url = row["PhotoUrl2"].ToString();
			subGenreTopic.link_url = row["PhotoUrl3"].ToString();
			subGenreTopic.is_active = row["Archived"].ToInt();
			subGenreTopic.startpublishdate = row["StartPublishDate"].ToDate();
			subGenreTopic.endpublishdate = row["EndPublishDate"].ToDate();
			subGenreTopic.createdate = row["CreateDate"].ToDate();
			subGenreTopic.modifydate = row["ModifyDate"].ToDate();

			return subGenreTopic;
		}
	}
}
