/*
 * Maps content-table rows to Photo objects and tolerates tables that carry only some of the
 * columns. Each property is set only when its column exists; otherwise it keeps the value new
 * Photo() gave it. The list and first-row overloads delegate to the row overload, so a query
 * returning a partial column set still yields Photo objects instead of throwing. Column names are
 * written in lowercase, and DataTable name lookup falls back to case-insensitive matching, so they
 * resolve against mixed-case columns such as intData2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Elsavel.Data {
	public static class DataTableExtensionsPhoto {
		/// <summary>
		/// Maps rows in table order; an empty table yields an empty list.
		/// </summary>
		public static List<Photo> ToPhotos(this DataTable table) {
			List<Photo> items = new List<Photo>();

			foreach (DataRow row in table.Rows) {
				items.Add(row.ToPhoto());
			}

			return items;
		}

		/// <summary>
		/// Returns null when the table has no rows and ignores rows after the first.
		/// </summary>
		public static Photo ToPhoto(this DataTable table) {
			if (table.Rows.Count > 0) {
				return (table.Rows[0].ToPhoto());
			} else {
				return null;
			}
		}

		public static Photo ToPhoto(this DataRow row) {
			Photo item = new Photo();

			/* mapping for Content table */
			if (row.Table.Columns.Contains("id"))
				item.id = ObjectExtensions.ToInt(row["id"], 0);
			// Each Contains check guards the read on the next line, since indexing a missing
			// column name throws. A skipped property keeps whatever value new Photo() gave it.
			if (row.Table.Columns.Contains("intdata2"))
				item.website = ObjectExtensions.ToInt(row["intdata2"], 0);
			if (row.Table.Columns.Contains("linkline"))
				item.cms_name = row["linkline"].ToString();
			if (row.Table.Columns.Contains("stringdata1"))
				item.cms_description = row["stringdata1"].ToString();
			if (row.Table.Columns.Contains("keywords"))
				item.keywords = row["keywords"].ToString();
			if (row.Table.Columns.Contains("headline"))
				item.display_name_headline = row["headline"].ToString();
			if (row.Table.Columns.Contains("subtitle"))
				item.sub_title = row["subtitle"].ToString();
			if (row.Table.Columns.Contains("title"))
				item.meta_page_title = row["title"].ToString();
			if (row.Table.Columns.Contains("stringdata2"))
				item.meta_description = row["stringdata2"].ToString();
			if (row.Table.Columns.Contains("filename"))
				item.filename = row["filename"].ToString();
			if (row.Table.Columns.Contains("largesubhead"))
				item.link_headline = row["largesubhead"].ToString();
			if (row.Table.Columns.Contains("largesubhead1"))
				item.teaser = row["largesubhead1"].ToString();
			if (row.Table.Columns.Contains("byline"))
				item.photo_credit = row["byline"].ToString();
			if (row.Table.Columns.Contains("story"))
				item.story = row["story"].ToString();
			// orginal_image_url is read from photocaption, not from a PhotoUrl column. The
			// original image's size comes from the photowidth3/photoheight3 pair.
			if (row.Table.Columns.Contains("photocaption"))
				item.orginal_image_url = row["photocaption"].ToString();
			if (row.Table.Columns.Contains("photowidth3"))
				item.orginal_image_url_width = ObjectExtensions.ToInt(row["photowidth3"], 0);
			if (row.Table.Columns.Contains("photoheight3"))
				item.orginal_image_url_height = ObjectExtensions.ToInt(row["photoheight3"], 0);
			// Each image variant takes a URL and a width/height pair. The hero, large thumbnail
			// and in-page crop variants also take an x/y pair from intdata3 through intdata8. For
			// example, hero uses photourl, photowidth, photoheight, intdata3 and intdata4.
			if (row.Table.Columns.Contains("photourl"))
				item.hero_image_url = row["photourl"].ToString();
			if (row.Table.Columns.Contains("photowidth"))
				item.hero_image_url_width = ObjectExtensions.ToInt(row["photowidth"], 0);
			if (row.Table.Columns.Contains("photoheight"))
				item.hero_image_url_height = ObjectExtensions.ToInt(row["photoheight"], 0);
			if (row.Table.Columns.Contains("intdata3"))
				item.hero_image_url_x = ObjectExtensions.ToInt(row["intdata3"], 0);
			if (row.Table.Columns.Contains("intdata4"))
				item.hero_image_url_y = ObjectExtensions.ToInt(row["intdata4"], 0);
			if (row.Table.Columns.Contains("photourl2"))
				item.large_thumbnail_image_url = row["photourl2"].ToString();
			if (row.Table.Columns.Contains("photowidth2"))
				item.large_thumbnail_image_url_width = ObjectExtensions.ToInt(row["photowidth2"], 0);
			if (row.Table.Columns.Contains("photoheight2"))
				item.large_thumbnail_image_url_height = ObjectExtensions.ToInt(row["photoheight2"], 0);
			if (row.Table.Columns.Contains("intdata5"))
				item.large_thumbnail_image_url_x = ObjectExtensions.ToInt(row["intdata5"], 0);
			if (row.Table.Columns.Contains("intdata6"))
				item.large_thumbnail_image_url_y = ObjectExtensions.ToInt(row["intdata6"], 0);
			if (row.Table.Columns.Contains("photourl1"))
				item.in_page_crop_url = row["photourl1"].ToString();
			if (row.Table.Columns.Contains("photowidth1"))
				item.in_page_crop_url_width = ObjectExtensions.ToInt(row["photowidth1"], 0);
			if (row.Table.Columns.Contains("photoheight1"))
				item.in_page_crop_url_height = ObjectExtensions.ToInt(row["photoheight1"], 0);
			if (row.Table.Columns.Contains("intdata7"))
				item.in_page_crop_url_x = ObjectExtensions.ToInt(row["intdata7"], 0);
			if (row.Table.Columns.Contains("intdata8"))
				item.in_page_crop_url_y = ObjectExtensions.ToInt(row["intdata8"], 0);
			if (row.Table.Columns.Contains("stringdata3"))
				item.promo_image_url = row["stringdata3"].ToString();
			// add_overlay and exclude_from_galleries are stored as ints from intdata10 and
			// intdata9, with 0 as the ToInt fallback.
			if (row.Table.Columns.Contains("intdata10"))
				item.add_overlay = ObjectExtensions.ToInt(row["intdata10"], 0);
			if (row.Table.Columns.Contains("intdata9"))
				item.exclude_from_galleries = ObjectExtensions.ToInt(row["intdata9"], 0);
			if (row.Table.Columns.Contains("photourl3"))
				item.small_thumbnail_image_url = row["photourl3"].ToString();
			if (row.Table.Columns.Contains("photocaption1"))
				item.unused_image_url = row["photocaption1"].ToString();
			if (row.Table.Columns.Contains("orig_id"))
				item.orig_id = ObjectExtensions.ToInt(row["orig_id"], 0);
			// is_active takes the archived column's value through ToInt, with 0 as the fallback.
			if (row.Table.Columns.Contains("archived"))
				item.is_active = ObjectExtensions.ToInt(row["archived"], 0);
			if (row.Table.Columns.Contains("startpublishdate"))
				item.startpublishdate = ObjectExtensions.ToDate(row["startpublishdate"]);
			if (row.Table.Columns.Contains("endpublishdate"))
				item.endpublishdate = ObjectExtensions.ToDate(row["endpublishdate"]);
			// created_by is taken as a string from address1, unlike the date columns read around
			// it.
			if (row.Table.Columns.Contains("address1"))
				item.created_by = row["address1"].ToString();
			if (row.Table.Columns.Contains("createdate"))
				item.createdate = ObjectExtensions.ToDate(row["createdate"]);
			if (row.Table.Columns.Contains("modifydate"))
				item.modifydate = ObjectExtensions.ToDate(row["modifydate"]);

			return item;
		}
	}
}
