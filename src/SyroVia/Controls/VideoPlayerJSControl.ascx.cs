/*
 * Prepares the values a script video player reads for videoToPlay: the media source list, the
 * captions track, analytics ids and optional extra Akamai metric dimensions. On Load it gets the
 * website from cache or its controller and reads the site's group settings. It signs stream URLs
 * with a token when they are on the CDN host, then writes the results to public fields. With no
 * video it only sets message.
 */
namespace SyroVia.Controls {
	using System;
	using System.Configuration;
	using System.Diagnostics;
	using System.Linq;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	using Elsavel.Akamai.TokenAuth;
	using SyroVia.Web;
	using Elsavel;
	using Elsavel.Data;

	public partial class VideoPlayerJSControl : BaseUserControl {

		private string URLTokenString = "";
		/// <summary>
		/// Built once per control instance on first read; tokenGenerator must be assigned before
		/// then or the call throws.
		/// </summary>
		private string tokenQueryString { 
			get {
				if (_tokenQueryString == null)
					_tokenQueryString = generateTokenQueryString();
				return _tokenQueryString;
			}
		}
		private string generateTokenQueryString() {
			string tokenValue = tokenGenerator.GenerateToken();
			// Returns ?hdnts= followed by the token, ready to append to a stream URL.
			string tokenSlug = "?hdnts=" + tokenValue;
			return tokenSlug;
		}


		protected override void OnLoad(EventArgs e) {
			/*get website*/
			AspNetCache myCache = new AspNetCache();
			Elsavel.GroupSettings gs = new GroupSettings();
			Website website = new Website();
			this.websiteID = ObjectExtensions.ToInt(ConfigurationManager.AppSettings["WebsiteId"], 0);
			// Cache key per website id; a cached copy whose cms_name is FAILED counts as a miss
			// and is refetched, then kept for 3200 seconds.
			string websiteCacheKey = string.Format("api/website/full/{0}", this.websiteID);
			string cacheKeyLive = websiteCacheKey + "/home";

			website = (Website)myCache.Get(websiteCacheKey);

			if (website == null || website.cms_name == "FAILED")
			{
				WebsiteController wc = new WebsiteController();
				// Only the first website GetFull returns is used.
				website = wc.GetFull(this.websiteID)[0];
				myCache.Set(websiteCacheKey, website, DateTime.Now.AddSeconds(3200));
			}

			// Group settings for the site's settings_key, searched later for the extra-metrics
			// switch.
			System.Collections.Generic.List<GroupSetting> gsm = gs.GetByGroup(website.settings_key);

			// These defaults are reset on every load; only the metrics branch changes
			// playerIdString and AddMoreAkamaiMetrics.
			this.playerIdString = "";
			this.Autoplay = true;
			AddMoreAkamaiMetrics = false;


			{
				Stopwatch watch1 = System.Diagnostics.Stopwatch.StartNew();
				try {
					if (videoToPlay != null) {
						/*new token 1/19/2017-r*/
						if ((videoToPlay.hls_url_apple != null && videoToPlay.hls_url_apple.Length > 0 && videoToPlay.hls_url_apple.Contains("welnero.akamaized.net")) ||
							(videoToPlay.mp4_url_no_flash != null && videoToPlay.mp4_url_no_flash.Length > 0 && videoToPlay.mp4_url_no_flash.Contains("welnero.akamaized.net"))) {

							// Stream links are signed only when a URL is on the
							// welnero.akamaized.net host. Otherwise URLTokenString stays "" and
							// the links go out unsigned.
							long tokenWindowSeconds = 59L;                                 /* size of the window wherein we will accept */
							tokenGenerator = new TokenGenerator(tokenWindowSeconds);
							URLTokenString = this.tokenQueryString;
						}

						VideoPlayerJSPanel.Visible = true;
						GoogleUA = website.google_ua;
						pageView = this.Page.AppRelativeVirtualPath;
						string hlsUrl = "";
						string hdsUrl = "";
						string mp4Url = "";
						string closedCaptionUrl = "";

						// Each URL is kept only when its expected extension (.f4m, .m3u8, .mp4 or
						// .vtt) appears after the first character; otherwise it stays empty and is
						// left out. Captions also need enable_closed_captioning_ == 1.
						if (videoToPlay.hds_url_flash != null && videoToPlay.hds_url_flash.IndexOf(".f4m") > 0) {
							hdsUrl = string.IsNullOrEmpty(videoToPlay.hds_url_flash) ? "" : ((videoToPlay.hds_url_flash));
						}

						if (videoToPlay.hls_url_apple != null && videoToPlay.hls_url_apple.IndexOf(".m3u8") > 0) {
							hlsUrl = string.IsNullOrEmpty(videoToPlay.hls_url_apple) ? "" : ((videoToPlay.hls_url_apple));
						}

						if (videoToPlay.mp4_url_no_flash != null && videoToPlay.mp4_url_no_flash.IndexOf(".mp4") > 0) {
							mp4Url = string.IsNullOrEmpty(videoToPlay.mp4_url_no_flash) ? "" : ((videoToPlay.mp4_url_no_flash));
						}

						if (videoToPlay.enable_closed_captioning_ == 1 && videoToPlay.closed_captioning_url != null && videoToPlay.closed_captioning_url.IndexOf(".vtt") > 0) {
							closedCaptionUrl = string.IsNullOrEmpty(videoToPlay.closed_captioning_url) ? "" : ((videoToPlay.closed_captioning_url));
						}

						// A missing duration is set to 12:00 on the video object itself.
						if (videoToPlay.duration_ == "" || videoToPlay.duration_ == null) {
							videoToPlay.duration_ = "12:00";
						}

						// MediaSource is a script fragment such as source: [{ src:
						// "a.m3u8?hdnts=T", type: "application/x-mpegURL"},{ src: "b.mp4?hdnts=T",
						// type: "video/mp4"}], with HLS first; unsigned URLs get an empty token
						// string.
						MediaSource = "source: [";

						if (!string.IsNullOrEmpty(hlsUrl)) {
							MediaSource += "{";
							MediaSource += string.Format("    src: \"{0}\", /*HlsUrl_Apple m3u8*/", hlsUrl + URLTokenString);
							MediaSource += "    type: \"application/x-mpegURL\"";
							MediaSource += "}";

							if (!string.IsNullOrEmpty(mp4Url)) {
								MediaSource += ",";
							}
						}

						// The MP4 entry also needs http in its URL.
						if (!string.IsNullOrEmpty(mp4Url) && mp4Url.Contains("http")) {
							MediaSource += "{";
							MediaSource += string.Format("    src: \"{0}\", /*video/mp4*/ ", mp4Url + URLTokenString);
							MediaSource += "    type: \"video/mp4\"";
							MediaSource += "}";
						}

						MediaSource += "]";

						// Caption URLs are not given the token.
						if (!string.IsNullOrEmpty(closedCaptionUrl) && closedCaptionUrl.Contains("http")) {
							MediaSource += ", track : [{";
							MediaSource += "    kind : \"captions\",";
							MediaSource += "    type : \"text/vtt\", ";
							MediaSource += "    srclang : \"en\",";
							MediaSource += string.Format("    src: \"{0}\" ", closedCaptionUrl);
							MediaSource += "}]";
						}

						// The key is matched case-insensitively, and the switch is on only for the
						// exact value on.
						GroupSetting akamaiAdditionalMetrics = gsm.FirstOrDefault(f => f.Key.ToUpper() == "akamai-additional-metrics".ToUpper());

						if (akamaiAdditionalMetrics.IsSet() && akamaiAdditionalMetrics.Value == "on") {
							this.AddMoreAkamaiMetrics = true;
							this.additionalDimensions = "";

							string showFormat = "show:\"{0}\"";
							string categoryFormat = "category:\"{0}\"";
							string subCategoryFormat = "subCategory:\"{0}\"";

							Elsavel.Data.Database db = new Elsavel.Data.Database(null, null);

							// Each dimension is added with a leading comma, giving
							// ,show:"X",category:"Y" when the subcategory is empty.
							int showId = this.videoToPlay.show;
							string showName = "";
							Show show = db.Get(showId).ToShow();
							if (show != null) {
								showName = show.Title;
							}

							if (showName.Length > 0) {
								this.additionalDimensions += "," + showFormat.Plug(showName);
							}

							// Category and subcategory lookups are cached for 7200 seconds.
							Genre category = db.GetRelatedCached(Genre.Category, this.videoToPlay.id, System.DateTime.Now.AddSeconds(7200)).ToGenre();
							if (category.IsSet()) {
								if (category.display_name_headline.Length > 0) {
									this.additionalDimensions += "," + categoryFormat.Plug(category.display_name_headline);
								}
							}

							SubGenre subCategory = db.GetRelatedCached(SubGenre.Category, this.videoToPlay.id, System.DateTime.Now.AddSeconds(7200)).ToSubGenre();
							if (subCategory.IsSet()) {
								if (subCategory.display_name_headline.Length > 0) {
									this.additionalDimensions += "," + subCategoryFormat.Plug(subCategory.display_name_headline);
								}
							}

							if (this.mediaAnalyticsPlayerId.IsSet()) {
								this.playerIdString = this.mediaAnalyticsPlayerId.ToString();
							}
						}
					}
					else {
						this.message = "No videos are currently found";
					}
				}
				catch (Exception ex1) {
					log.Exception(ex1, ex1.Message);
					throw ex1;
				}
			// The stopwatch measures every request. The ticks go to debug output alone.
			watch1.Stop();

				// ElapsedTicks counts Stopwatch timer ticks, whose length depends on
				// Stopwatch.Frequency, not milliseconds; a rethrown exception skips this output.
				var time1 = watch1.ElapsedTicks;
				System.Diagnostics.Debug.WriteLine("videoplayerjscontrol_OnLoad=" + time1.ToString());

			}
		}
	}
}
