/*
 * Holds one video player configuration as filled by the row mapper: display fields, player size,
 * feature switches, and text settings for captions, token authentication and analytics.
 */
using System;

namespace Elsavel.Data {
	public class VideoPlayer {
		/// <summary>
		/// A fixed 130, static and never set from a row.
		/// </summary>
		public static int Category { get { return 130; } }
		public int id { get; set; }
		public int website { get; set; }
		public string cms_name { get; set; }
		public string cms_description { get; set; }
		public string keywords { get; set; }
		public string display_name_headline { get; set; }
		public string page_title { get; set; }
		public string player_directory_url { get; set; }
		/// <summary>
		/// The player size comes from the PhotoWidth and PhotoHeight columns.
		/// </summary>
		public int width { get; set; }
		public int height { get; set; }
		/// <summary>
		/// The enable_ properties are integers rather than bool; the mapper copies them unchanged
		/// from their columns, so any integer in the data can appear.
		/// </summary>
		public int enable_autoplay { get; set; }
		public int enable_closed_captioning { get; set; }
		public string closed_captioning_directory_url { get; set; }
		public int enable_token_auth { get; set; }
		public int enable_google_analytics { get; set; }
		public string google_account { get; set; }
		public int enable_akamai_analytics { get; set; }
		public string akamai_analytics_beacon_url { get; set; }
		public int enable_nielsen { get; set; }
		public string nielsen_config { get; set; }
		public int enable_comscore { get; set; }
		public string comscore_config { get; set; }
		public int enable_replay_button { get; set; }
		public int enable_playlist_button { get; set; }
		public int enable_share_button { get; set; }
		public int enable_stats_button { get; set; }
		public int enable_go_live_button { get; set; }
		public int enable_fullscreen_button { get; set; }
		public int enable_chromecast_button { get; set; }
		/// <summary>
		/// Free text from the Zipcode column.
		/// </summary>
		public string player_type { get; set; }
		public int is_active { get; set; }
		public DateTime startpublishdate { get; set; }
		public DateTime endpublishdate { get; set; }
		public DateTime createdate { get; set; }
		public DateTime modifydate { get; set; }
	}
}
