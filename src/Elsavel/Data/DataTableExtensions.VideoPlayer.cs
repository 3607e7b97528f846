/*
 * Turns DataTable rows into VideoPlayer settings objects, either every row as a list or just the
 * first row, and every path ends in the single-row mapper. That mapper reads a fixed set of
 * columns with no presence checks, so the query must select each one. Feature switches and sizes
 * are integers via ToInt; addresses and configuration values are text.
 */
using System.Data;
using System.Collections.Generic;

namespace Elsavel.Data {
	public static class DataTableExtensionsVideoPlayer {
		public static List<VideoPlayer> ToVideoPlayers(this DataTable table) {

			List<VideoPlayer> videoPlayers = new List<VideoPlayer>();
			foreach(DataRow row in table.Rows)
				videoPlayers.Add(ToVideoPlayer(row));

			return videoPlayers;
		}
		public static VideoPlayer ToVideoPlayer(this DataTable table) {
			// Returns null for no rows; otherwise only the first row is used.
			if(table.Rows.Count == 0)
				return null;
			else
				return ToVideoPlayer(table.Rows[0]);
		}

		public static VideoPlayer ToVideoPlayer(this DataRow row) {
			VideoPlayer videoplayer = new VideoPlayer();
			videoplayer.id = row["id"].ToInt();
			videoplayer.website = row["intData2"].ToInt();
			videoplayer.cms_name = row["LinkLine"].ToString();
			videoplayer.cms_description = row["StringData1"].ToString();
			videoplayer.keywords = row["Keywords"].ToString();
			videoplayer.display_name_headline = row["Headline"].ToString();
			videoplayer.page_title = row["Title"].ToString();
			videoplayer.player_directory_url = row["StringData2"].ToString();
			// Player dimensions reuse the PhotoWidth and PhotoHeight columns.
			videoplayer.width = row["PhotoWidth"].ToInt();
			videoplayer.height = row["PhotoHeight"].ToInt();
			videoplayer.enable_autoplay = row["intData3"].ToInt();
			videoplayer.enable_closed_captioning = row["intData4"].ToInt();
			videoplayer.closed_captioning_directory_url = row["StringData3"].ToString();
			// Column names are matched without regard to case, so intdata5 here and intData4 above
			// reach their columns the same way.
			videoplayer.enable_token_auth = row["intdata5"].ToInt();
			videoplayer.enable_google_analytics = row["intData7"].ToInt();
			videoplayer.google_account = row["StringData9"].ToString();
			videoplayer.enable_akamai_analytics = row["intData8"].ToInt();
			videoplayer.akamai_analytics_beacon_url = row["StringData10"].ToString();
			videoplayer.enable_nielsen = row["intData9"].ToInt();
			videoplayer.nielsen_config = row["StringData4"].ToString();
			videoplayer.enable_comscore = row["intData10"].ToInt();
			videoplayer.comscore_config = row["StringData5"].ToString();
			videoplayer.enable_replay_button = row["intData1"].ToInt();
			videoplayer.enable_playlist_button = row["intdata6"].ToInt();
			// Button switches are spread over PhotoHeight1 to PhotoHeight3 and PhotoWidth1 to
			// PhotoWidth2, alternating height and width, so changing a switch means changing the
			// column that feeds it here.
			videoplayer.enable_share_button = row["PhotoHeight1"].ToInt();
			videoplayer.enable_stats_button = row["PhotoWidth1"].ToInt();
			videoplayer.enable_go_live_button = row["PhotoHeight2"].ToInt();
			videoplayer.enable_fullscreen_button = row["PhotoWidth2"].ToInt();
			videoplayer.enable_chromecast_button = row["PhotoHeight3"].ToInt();
			videoplayer.player_type = row["Zipcode"].ToString();
			videoplayer.is_active = row["Archived"].ToInt();
			videoplayer.startpublishdate = row["StartPublishDate"].ToDate();
			videoplayer.endpublishdate = row["EndPublishDate"].ToDate();
			videoplayer.createdate = row["CreateDate"].ToDate();
			videoplayer.modifydate = row["ModifyDate"].ToDate();

			return videoplayer;
		}
	}
}
