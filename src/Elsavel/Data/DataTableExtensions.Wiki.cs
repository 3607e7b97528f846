/*
 * Maps DataTable rows onto Wiki objects, as a list of every row or just the first row, through one
 * mapper that reads a fixed column set.
 */
using System.Data;
using System.Collections.Generic;

namespace Elsavel.Data {
	public static class DataTableExtensionsWiki {
		public static List<Wiki> ToWikis(this DataTable table) {

			List<Wiki> wikis = new List<Wiki>();
			// An empty table gives an empty list.
			foreach(DataRow row in table.Rows)
				wikis.Add(ToWiki(row));

			return wikis;
		}
		public static Wiki ToWiki(this DataTable table) {
			// Returns null when the table has no rows; rows past the first are ignored.
			if(table.Rows.Count == 0)
				return null;
			else
				return ToWiki(table.Rows[0]);
		}

		public static Wiki ToWiki(this DataRow row) {
			Wiki wiki = new Wiki();
			// Every column below must exist or the indexer throws; story and the other text fields
			// become empty strings where the value is DBNull.
			wiki.id = row["id"].ToInt();
			wiki.website = row["intData2"].ToInt();
			wiki.cms_name = row["LinkLine"].ToString();
			wiki.cms_description = row["StringData1"].ToString();
			wiki.keywords = row["Keywords"].ToString();
			wiki.display_name_headline = row["Headline"].ToString();
			wiki.page_title = row["Title"].ToString();
			wiki.sub_title = row["SubTitle"].ToString();
			wiki.meta_description = row["StringData2"].ToString();
			wiki.url = row["URL"].ToString();
			wiki.story = row["Story"].ToString();
			wiki.is_active = row["Archived"].ToInt();
			wiki.startpublishdate = row["StartPublishDate"].ToDate();
			wiki.endpublishdate = row["EndPublishDate"].ToDate();
			wiki.createdate = row["CreateDate"].ToDate();
			wiki.modifydate = row["ModifyDate"].ToDate();

			return wiki;
		}
	}
}
