/*
 * Converts DataTable rows into VideoCategory objects: a list from every row, or a single object
 * from the first row. Both are built by the one-row mapper, which reads a fixed set of columns.
 */
using System.Data;
using System.Collections.Generic;

namespace Elsavel.Data {
	public static class DataTableExtensionsVideoCategory {
		public static List<VideoCategory> ToVideoCategorys(this DataTable table) {

			List<VideoCategory> videoCategorys = new List<VideoCategory>();
			// Row order is kept, and an empty table gives an empty list.
			foreach(DataRow row in table.Rows)
				videoCategorys.Add(ToVideoCategory(row));

			return videoCategorys;
		}
		public static VideoCategory ToVideoCategory(this DataTable table) {
			// An empty table yields null; rows past the first are dropped.
			if(table.Rows.Count == 0)
				return null;
			else
				return ToVideoCategory(table.Rows[0]);
		}

		public static VideoCategory ToVideoCategory(this DataRow row) {
			VideoCategory videocategory = new VideoCategory();
			// There are no column checks here, unlike the Video mapper: each named column must be
			// present or the indexer throws ArgumentException.
			videocategory.id = row["id"].ToInt();
			videocategory.website = row["intData2"].ToInt();
			videocategory.cms_name = row["LinkLine"].ToString();
			videocategory.cms_description = row["StringData1"].ToString();
			videocategory.keywords = row["Keywords"].ToString();
			videocategory.display_name_headline = row["Headline"].ToString();
			videocategory.page_title = row["Title"].ToString();
			videocategory.is_active = row["Archived"].ToInt();
			videocategory.startpublishdate = row["StartPublishDate"].ToDate();
			videocategory.endpublishdate = row["EndPublishDate"].ToDate();
			videocategory.createdate = row["CreateDate"].ToDate();
			videocategory.modifydate = row["ModifyDate"].ToDate();

			return videocategory;
		}
	}
}
