/*
 * Maps DataTable rows onto Video objects, as a list of every row or as the first row alone, both
 * through the single-row mapper. Unlike the fixed-column mappers, that mapper tests each column
 * before reading it, so a query may return any subset of columns. Properties it leaves out keep
 * the value a new Video starts with. Lookups use lowercase names, and DataTable matches column
 * names without regard to case when only one column fits, so differently cased query columns still
 * match.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace Elsavel.Data {
	public static class DataTableExtensionsVideo {
		public static List<Video> ToVideos(this DataTable table) {

			List<Video> videos = new List<Video>();
			// Each row yields one Video in row order; no rows give an empty list.
			foreach(DataRow row in table.Rows)
				videos.Add(ToVideo(row));

			return videos;
		}
		public static Video ToVideo(this DataTable table) {
			// Only the first row is mapped; the result is null when there are no rows.
			if(table.Rows.Count == 0)
				return null;
			else
				return ToVideo(table.Rows[0]);
		}

		/// <summary>
		/// Each property is set only if its source column exists, so this guards against missing
		/// columns but not against DBNull values. Text columns holding DBNull become empty strings,
		/// while numeric and date results depend on ToInt and ToDate.
		/// </summary>
		public static Video ToVideo(this DataRow row) {
			Video video = new Video();
			if(row.Table.Columns.Contains("id")) video.id = row["id"].ToInt();
			if(row.Table.Columns.Contains("intdata2")) video.website = row["intdata2"].ToInt();
			if(row.Table.Columns.Contains("linkline")) video.cms_name = row["linkline"].ToString();
			if(row.Table.Columns.Contains("stringdata1")) video.cms_description = row["stringdata1"].ToString();
			if(row.Table.Columns.Contains("keywords")) video.keywords = row["keywords"].ToString();
			if(row.Table.Columns.Contains("headline")) video.display_name_headline = row["headline"].ToString();
			if(row.Table.Columns.Contains("subtitle")) video.sub_title = row["subtitle"].ToString();
			if(row.Table.Columns.Contains("title")) video.meta_page_title = row["title"].ToString();
			if(row.Table.Columns.Contains("stringdata2")) video.meta_description = row["stringdata2"].ToString();
			// friendly_url comes from the filename column and source_file_name (below) from url,
			// so column names do not follow property names; check this mapping before changing a
			// query's column list.
			if(row.Table.Columns.Contains("filename")) video.friendly_url = row["filename"].ToString();
			if(row.Table.Columns.Contains("largesubhead")) video.link_headline = row["largesubhead"].ToString();
			if(row.Table.Columns.Contains("stringdata9")) video.promo_headline = row["stringdata9"].ToString();
			if(row.Table.Columns.Contains("largesubhead1")) video.teaser = row["largesubhead1"].ToString();
			if(row.Table.Columns.Contains("story")) video.story = row["story"].ToString();
			if(row.Table.Columns.Contains("photourl")) video.hero_image_url = row["photourl"].ToString();
			if(row.Table.Columns.Contains("photourl1")) video.thumbnail_image_url = row["photourl1"].ToString();
			if(row.Table.Columns.Contains("photourl2")) video.large_thumbnail_image_url = row["photourl2"].ToString();
			if(row.Table.Columns.Contains("photourl3")) video.small_thumbnail_image_url = row["photourl3"].ToString();
			if(row.Table.Columns.Contains("photocaption")) video.alt1_thumbnail_image_url = row["photocaption"].ToString();
			if(row.Table.Columns.Contains("photocaption1")) video.alt2_thumbnail_image_url = row["photocaption1"].ToString();
			if(row.Table.Columns.Contains("url")) video.source_file_name = row["url"].ToString();
			if(row.Table.Columns.Contains("stringdata3")) video.hls_url_apple = row["stringdata3"].ToString();
			if(row.Table.Columns.Contains("stringdata4")) video.hds_url_flash = row["stringdata4"].ToString();
			if(row.Table.Columns.Contains("stringdata5")) video.mp4_url_no_flash = row["stringdata5"].ToString();
			// Integer references and counters come from intdata columns via ToInt, and the
			// numbering does not follow property order: intdata6 feeds video_category and intdata3
			// feeds season_number.
			if(row.Table.Columns.Contains("intdata1")) video.show = row["intdata1"].ToInt();
			if(row.Table.Columns.Contains("intdata6")) video.video_category = row["intdata6"].ToInt();
			if(row.Table.Columns.Contains("intdata3")) video.season_number = row["intdata3"].ToInt();
			if(row.Table.Columns.Contains("intdata4")) video.episode_number = row["intdata4"].ToInt();
			if(row.Table.Columns.Contains("stringdata9")) video.episode_year = row["stringdata9"].ToString();
			if(row.Table.Columns.Contains("stringdata11")) video.akamai_callback_id_ = row["stringdata11"].ToString();
			if(row.Table.Columns.Contains("stringdata7")) video.rating = row["stringdata7"].ToString();
			if(row.Table.Columns.Contains("stringdata8")) video.duration_ = row["stringdata8"].ToString();
			if(row.Table.Columns.Contains("intdata5")) video.enable_closed_captioning_ = row["intdata5"].ToInt();
			if(row.Table.Columns.Contains("stringdata6")) video.closed_captioning_url = row["stringdata6"].ToString();
			// Air dates come from date1 through date3, and the transcode timestamps (below) from
			// date4 through date6, each converted with ToDate.
			if(row.Table.Columns.Contains("date1")) video.first_air_date = row["date1"].ToDate();
			if(row.Table.Columns.Contains("date2")) video.last_air_date = row["date2"].ToDate();
			if(row.Table.Columns.Contains("date3")) video.last_run_1st_season = row["date3"].ToDate();
			if(row.Table.Columns.Contains("columnistphoto")) video.definition = row["columnistphoto"].ToString();
			if(row.Table.Columns.Contains("stringdata12")) video.javascript = row["stringdata12"].ToString();
			// Transcode status, message and guid are stored in the zipcode, address1 and country
			// columns, so a query must select those columns to fill them.
			if(row.Table.Columns.Contains("zipcode")) video.transcode_status = row["zipcode"].ToString();
			if(row.Table.Columns.Contains("address1")) video.transcode_message = row["address1"].ToString();
			if(row.Table.Columns.Contains("country")) video.transcode_guid = row["country"].ToString();
			if(row.Table.Columns.Contains("date4")) video.identified_time = row["date4"].ToDate();
			if(row.Table.Columns.Contains("date5")) video.transcoded_time = row["date5"].ToDate();
			if(row.Table.Columns.Contains("date6")) video.errored_time = row["date6"].ToDate();
			// Source file name and size are read as text from owner and phone, and
			// source_file_size stays a string rather than a number.
			if(row.Table.Columns.Contains("owner")) video.source_filename = row["owner"].ToString();
			if(row.Table.Columns.Contains("phone")) video.source_file_size = row["phone"].ToString();
			if(row.Table.Columns.Contains("archived")) video.is_active = row["archived"].ToInt();
			if(row.Table.Columns.Contains("startpublishdate")) video.startpublishdate = row["startpublishdate"].ToDate();
			if(row.Table.Columns.Contains("endpublishdate")) video.endpublishdate = row["endpublishdate"].ToDate();
			if(row.Table.Columns.Contains("createdate")) video.createdate = row["createdate"].ToDate();
			if(row.Table.Columns.Contains("modifydate")) video.modifydate = row["modifydate"].ToDate();
			// The check names TotalRowCount and the read names totalrowcount; both resolve to the
			// same column because the lookups ignore case. Only a query that returns this column
			// fills total_row_count.
			if(row.Table.Columns.Contains("TotalRowCount")) video.total_row_count = row["totalrowcount"].ToInt();
			return video;
		}
	}
}
