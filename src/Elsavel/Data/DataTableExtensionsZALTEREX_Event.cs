/*
 * Reads content-table rows into ZALTEREX_Event objects, mapping the generic columns to event
 * fields such as dates, status and round. The row overload does all the work, and the list and
 * first-row overloads only choose which rows reach it. A missing column throws from the row
 * indexer.
 */
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data {
	/// <summary>
	/// Maps content-table rows to ZALTEREX_Event records, with the same list, first-row and row
	/// overloads as the other mappers.
	/// </summary>
	public static class DataTableExtensionsZALTEREX_Event {
		public static List<ZALTEREX_Event> ToZALTEREX_Events(this DataTable table) {
			List<ZALTEREX_Event> items = new List<ZALTEREX_Event>();

			foreach (DataRow row in table.Rows) {
				items.Add(row.ToZALTEREX_Event());
			}

			return items;
		}

		/// <summary>
		/// Returns null for a table with no rows.
		/// </summary>
		public static ZALTEREX_Event ToZALTEREX_Event(this DataTable table) {
			if (table.Rows.Count > 0) {
				return (table.Rows[0].ToZALTEREX_Event());
			} else {
				return null;
			}
		}

		public static ZALTEREX_Event ToZALTEREX_Event(this DataRow row) {
			ZALTEREX_Event item = new ZALTEREX_Event();

			/* mapping for Content table */
				item.id = ObjectExtensions.ToInt(row["id"], 0);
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
				item.feed_url = row["StringData3"].ToString();
				// Event dates come from Date1 and Date2 through ObjectExtensions.ToDate. They are
				// separate from the publish-window dates read further down.
				item.event_start_date = ObjectExtensions.ToDate(row["Date1"]);
				item.event_end_date = ObjectExtensions.ToDate(row["Date2"]);
				// event_type, tournament_status, current_round and scoring_event_id are int codes
				// from intData3 through intData6, each with 0 as the fallback.
				item.event_type = ObjectExtensions.ToInt(row["intData3"], 0);
				item.tournament_status = ObjectExtensions.ToInt(row["intData4"], 0);
				item.current_round = ObjectExtensions.ToInt(row["intdata5"], 0);
				item.scoring_event_id = ObjectExtensions.ToInt(row["intdata6"], 0);
				// The two cutline fields are stored as strings via ToString even though their
				// columns are intData7 and intData8, so a DBNull cell becomes an empty string
				// rather than 0.
				item.cup_cutline_suddendeath_day_5 = row["intData7"].ToString();
				item.cup_cutline_suddendeath_day_6 = row["intData8"].ToString();
				item.javascript = row["StringData11"].ToString();
				// The two thumbnail URLs come from PhotoUrl2 and PhotoUrl3.
				item.large_thumbnail_image_url = row["PhotoUrl2"].ToString();
				item.small_thumbnail_image_url = row["PhotoUrl3"].ToString();
				item.is_active = ObjectExtensions.ToInt(row["Archived"], 0);
				item.startpublishdate = ObjectExtensions.ToDate(row["StartPublishDate"]);
				item.endpublishdate = ObjectExtensions.ToDate(row["EndPublishDate"]);
				item.createdate = ObjectExtensions.ToDate(row["CreateDate"]);
				item.modifydate = ObjectExtensions.ToDate(row["ModifyDate"]);

			return item;
		}
	}
}
