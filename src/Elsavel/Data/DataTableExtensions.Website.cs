/*
 * Maps DataTable rows onto Website objects, returning either a list of every row or the first row
 * alone, both through the one-row mapper. That mapper checks each column before reading it, so a
 * query can return only some columns. Any property without a column keeps the value a new Website
 * starts with. Column names are written in lowercase, and lookups ignore case when one column
 * matches.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace Elsavel.Data {
	public static class DataTableExtensionsWebsite {
		public static List<Website> ToWebsites(this DataTable table) {

			List<Website> websites = new List<Website>();
			// Produces one Website per row, in order; an empty table gives an empty list.
			foreach(DataRow row in table.Rows)
				websites.Add(ToWebsite(row));

			return websites;
		}
		public static Website ToWebsite(this DataTable table) {
			// Returns null when there are no rows; extra rows are ignored.
			if(table.Rows.Count == 0)
				return null;
			else
				return ToWebsite(table.Rows[0]);
		}

		public static Website ToWebsite(this DataRow row) {
			Website website = new Website();
			// A present column holding DBNull gives an empty string for text properties; what
			// ToInt and ToDate return for DBNull is decided by those helpers.
			if(row.Table.Columns.Contains("id")) website.id = row["id"].ToInt();
			if(row.Table.Columns.Contains("linkline")) website.cms_name = row["linkline"].ToString();
			if(row.Table.Columns.Contains("stringdata1")) website.cms_description = row["stringdata1"].ToString();
			if(row.Table.Columns.Contains("keywords")) website.keywords = row["keywords"].ToString();
			if(row.Table.Columns.Contains("headline")) website.display_name_headline = row["headline"].ToString();
			if(row.Table.Columns.Contains("title")) website.page_title = row["title"].ToString();
			// website_type is text from subtitle. The analytics identifiers below are spread over
			// stringdata10, smallsubhead, city, state, byline and smallsubhead1, so column names
			// say nothing about content here.
			if(row.Table.Columns.Contains("subtitle")) website.website_type = row["subtitle"].ToString();
			if(row.Table.Columns.Contains("stringdata10")) website.google_ua = row["stringdata10"].ToString();
			if(row.Table.Columns.Contains("smallsubhead")) website.google_tag_manager_ = row["smallsubhead"].ToString();
			if(row.Table.Columns.Contains("city")) website.google_ga4_account = row["city"].ToString();
			if(row.Table.Columns.Contains("state")) website.google_optimize = row["state"].ToString();
			if(row.Table.Columns.Contains("byline")) website.google_stream = row["byline"].ToString();
			if(row.Table.Columns.Contains("smallsubhead1")) website.akamai_media_anlaytics_beacon = row["smallsubhead1"].ToString();
			if(row.Table.Columns.Contains("stringdata2")) website.meta_description = row["stringdata2"].ToString();
			if(row.Table.Columns.Contains("stringdata3")) website.meta_copyright = row["stringdata3"].ToString();
			if(row.Table.Columns.Contains("stringdata4")) website.meta_keywords = row["stringdata4"].ToString();
			if(row.Table.Columns.Contains("stringdata5")) website.meta_author = row["stringdata5"].ToString();
			if(row.Table.Columns.Contains("stringdata6")) website.meta_charset = row["stringdata6"].ToString();
			// The keys and the API token are copied as plain strings from stringdata7, association
			// and stringdata8.
			if(row.Table.Columns.Contains("stringdata7")) website.k2_key = row["stringdata7"].ToString();
			if(row.Table.Columns.Contains("association")) website.settings_key = row["association"].ToString();
			if(row.Table.Columns.Contains("stringdata8")) website.api_token = row["stringdata8"].ToString();
			if(row.Table.Columns.Contains("url")) website.url = row["url"].ToString();
			if(row.Table.Columns.Contains("stringdata9")) website.FacebookAppID = row["stringdata9"].ToString();
			if(row.Table.Columns.Contains("stringdata11")) website.FacebookJavascript = row["stringdata11"].ToString();
			// FooterJavascript comes from photocaption3, not from a stringdata column like the
			// other script field.
			if(row.Table.Columns.Contains("photocaption3")) website.FooterJavascript = row["photocaption3"].ToString();
			if(row.Table.Columns.Contains("stringdata12")) website.css_filepath = row["stringdata12"].ToString();
			if(row.Table.Columns.Contains("stringdata13")) website.js_filepath = row["stringdata13"].ToString();
			if(row.Table.Columns.Contains("stringdata16")) website.img_filepath = row["stringdata16"].ToString();
			if(row.Table.Columns.Contains("stringdata18")) website.photo_base_url = row["stringdata18"].ToString();
			// The photopack base addresses come from address1 and address2, while photo_base_url
			// uses stringdata18.
			if(row.Table.Columns.Contains("address1")) website.photopack_cdn_base_url = row["address1"].ToString();
			if(row.Table.Columns.Contains("address2")) website.photopack_fully_qualified_base_url = row["address2"].ToString();
			if(row.Table.Columns.Contains("stringdata17")) website.wordpress_reference = row["stringdata17"].ToString();
			if(row.Table.Columns.Contains("stringdata14")) website.master_file = row["stringdata14"].ToString();
			if(row.Table.Columns.Contains("stringdata15")) website.schedule_rssfeed_url = row["stringdata15"].ToString();
			// yearly_subscription_amount keeps the text of the phone column and is not parsed as a
			// number.
			if(row.Table.Columns.Contains("phone")) website.yearly_subscription_amount = row["phone"].ToString();
			if(row.Table.Columns.Contains("archived")) website.is_active = row["archived"].ToInt();
			if(row.Table.Columns.Contains("startpublishdate")) website.startpublishdate = row["startpublishdate"].ToDate();
			if(row.Table.Columns.Contains("endpublishdate")) website.endpublishdate = row["endpublishdate"].ToDate();
			if(row.Table.Columns.Contains("createdate")) website.createdate = row["createdate"].ToDate();
			if(row.Table.Columns.Contains("modifydate")) website.modifydate = row["modifydate"].ToDate();
			return website;
		}
	}
}
