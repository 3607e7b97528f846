/*
 * Returns, as plain text, a JSON array of one weekday's broadcasts for a website over the next
 * seven days. OnLoad reads websiteid and dow, then calls getScheduleFeed, which finds
 * schedule_json_url in the website's group settings and downloads that feed. On a cache miss it
 * deserializes the feed, keeps entries whose src contains dow, and passes them to
 * build_schedule_json. The result is cached for two hours under a key built from websiteID and
 * dow, and failures return [] with an HTML error message kept in schedule_html.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Xml.Xsl;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using SyroVia;
using Schedule = Elsavel.Data.Schedule;
using Show = Elsavel.Data.Show;

namespace WelriVio
{
	public class ScheduleRSS : System.Web.UI.Page
	{

		#region Declarations
		/// <summary>
		/// Set only when getScheduleFeed fails; holds an error paragraph with the exception message
		/// and stack trace inside an HTML comment.
		/// </summary>
		public string schedule_html;
		public string _jsonDoc;
		public int websiteID;
		public string dow;
		#endregion

		protected Elsavel.ILog log;

		protected override void OnLoad(EventArgs e)
		{
			// Runs only on the first request, not on postbacks, and writes the feed in place of
			// page markup.
			if (!Page.IsPostBack)
			{
				if (!string.IsNullOrEmpty(Request.QueryString["websiteid"]))
				{
				websiteID =Request["websiteid"].ToInt(0);
				}
				if (!string.IsNullOrEmpty(Request.QueryString["dow"]))
				{
				dow =Request["dow"];
				}
				_jsonDoc = getScheduleFeed(websiteID);
				Response.Clear();
				Response.ContentType = "text/plain";
				Response.Write(_jsonDoc);
			}
		}

		private string getScheduleFeed(int websiteID)
		{
			// The logger is created on first use; build_schedule_json later replaces it with a
			// fresh one.
			if (log == null)
				log = Elsavel.LogFactory.Create();
			_jsonDoc = "";
			string json_schedule = "";
			try
			{
				var cache = new AspNetCache();
				var wsc = new SyroVia.Web.WebsiteController();
				// Takes the first website returned; an empty result throws, and the outer catch
				// returns [].
				var website = wsc.GetFull(websiteID)[0];
				var gs = new GroupSettings();
				var settings = gs.GetByGroup(website.settings_key);
				List<Schedule> schedulerdy = new List<Schedule> { };
				// With no settings, nothing is fetched and the method returns the empty string set
				// above rather than [].
				if (settings.Count > 0)
				{
					var scheduleUrl = settings.FirstOrDefault(f => f.Key.ToUpper() == "schedule_json_url".ToUpper()).Value.ToString();
					try
					{
						// The feed is downloaded before the cache is checked, so even a cache hit
						// makes the request; the downloaded text is used only on a miss.
						System.Net.WebRequest req = System.Net.WebRequest.Create(scheduleUrl);
						req.Method = "GET";
						req.ContentType = "application/json";
						System.Net.HttpWebResponse httpresponse = (System.Net.HttpWebResponse)req.GetResponse();
						string scheduleJsonText = "";
						using (System.IO.StreamReader reader = new System.IO.StreamReader(httpresponse.GetResponseStream(), System.Text.Encoding.UTF8))
						{
							scheduleJsonText = reader.ReadToEnd().Trim();
							var scheduleJson = scheduleJsonText;

							// For example, websiteID 5 and dow mon give cacheKeyShowDayJSON5mon;
							// the key keeps dow's case, so mon and MON are cached apart.
							string cacheKey = "cacheKeyShowDayJSON" + websiteID + dow;
							_jsonDoc = cache.Get(cacheKey).ToStringOrNull();
							if (!_jsonDoc.IsSet())
							{
								var serializer = new Newtonsoft.Json.JsonSerializer();
								// DateParseHandling.None keeps date-like strings as strings, so
								// rdate and rtime reach build_schedule_json as text.
								Newtonsoft.Json.JsonSerializerSettings jsonSerializationSettings = new Newtonsoft.Json.JsonSerializerSettings()
								{
									DateParseHandling = Newtonsoft.Json.DateParseHandling.None,
									DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Local
								};
								schedulerdy = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Schedule>>(scheduleJson, jsonSerializationSettings);

								// The match is a case-insensitive substring test, e.g. dow tue
								// keeps entries whose src contains TUE; a missing dow makes
								// ToUpperInvariant throw, which the inner catch turns into [].
								var schedule = schedulerdy.FindAll(a => a.src.ToUpperInvariant().Contains(dow.ToUpperInvariant())).ToList();
								json_schedule = build_schedule_json(schedule, websiteID, schedulerdy);
								_jsonDoc = json_schedule;
								// The entry expires at a fixed point two hours (7200 s) after it
								// is stored.
								cache.Set(cacheKey, _jsonDoc, DateTime.UtcNow.AddSeconds(7200));
							}

						}
					}
					catch (Exception ex)
					{
						log.Exception(ex, "sc schedulerss.aspx Error:" + ex.StackTrace);
						schedule_html = "<p>Unable to get schedule. SC.ScheduleRSS.aspx getschedulefeed getting schedule from feed</p><!-- {0} -->".Plug(ex.Message + "::" + ex.StackTrace);
						// Returning [] keeps the response a valid JSON array on failure.
						return "[]";
					}
				}

				return _jsonDoc;
			}
			catch (Exception ex)
			{
				log.Exception(ex, "sc schedulerss.aspx Error:" + ex.StackTrace);
				schedule_html = "<p>Unable to get schedule. SC.ResetScheduleRSS.aspx getschedulefeed getting groupsettings</p><!-- {0} -->".Plug(ex.Message + "::" + ex.StackTrace);
				return "[]";
			}
		}

		/// <summary>
		/// Builds ScheduleWeekdays objects for the filtered entries, matching each to a site show,
		/// and serializes them.
		/// </summary>
		private string build_schedule_json(List<Schedule> schedule, int websiteID, List<Schedule> fullschedule)
		{
			var cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
			var textInfo = cultureInfo.TextInfo;
			List<ScheduleWeekdays> scheduleWithoutDuplicate = new List<ScheduleWeekdays> { };
			Show show = new Show();
			ShowsController showsController = new ShowsController();
			log = Elsavel.LogFactory.Create();

			foreach (Schedule cur_schedule in schedule)
			{
				int cnt = 0;
				string scheduleTitlewithdot = cur_schedule.SeriesTitle.Replace(".", "");

				try
				{
					var sch = fullschedule.Where(e => e.SeriesTitle == cur_schedule.SeriesTitle && e.EpisodeTitle == cur_schedule.EpisodeTitle).ToList();
					// Keeps entries whose air date falls from today through six days ahead: an
					// airing six days out passes, while one seven days out is skipped by the next
					// check.
					if ((cur_schedule.rdate + " " + cur_schedule.rtime).ToDate().Date < DateTime.Now.Date)
					{
						continue;
					}
					if ((cur_schedule.rdate + " " + cur_schedule.rtime).ToDate().Date >= DateTime.Now.Date.AddDays(7))
					{
						continue;
					}
					ScheduleWeekdays js = new ScheduleWeekdays();
					// Title lookups run in the order schedule title, show title, sort-by title.
					// The SeriesID lookup is tried only when all three miss, and an entry with
					// neither is logged and skipped.
					show = showsController.GetShowByScheduleTitle(websiteID, cur_schedule.SeriesTitle);
					if (show == null)
					{
						show = showsController.GetShowByShowTitle(websiteID, cur_schedule.SeriesTitle);
						if (show == null)
						{
							show = showsController.GetShowByShowSortyByTitle(websiteID, cur_schedule.SeriesTitle);
							if (show == null)
							{
								if (cur_schedule.SeriesID != null && cur_schedule.SeriesID.ToInt(0) > 0)
									show = showsController.GetShowByID(websiteID, cur_schedule.SeriesID.ToInt(0));
								else
								{
									log.Info("No show matched schedule title of " + cur_schedule.SeriesTitle);
									continue;
								}
							}
						}
					}

					js.SeriesTitle = cur_schedule.SeriesTitle;
					// If the ID lookup returned null, reading show here throws and the catch below
					// drops the entry.
					js.ScheduleTitle = show.ScheduleTitle;
					js.showID = show.ID;
					js.LinkUrl = show.LinkUrl;
					js.ListingHeroImageUrl = show.ListingImageUrl.Trim();
					js.FriendlyUrl = show.FriendlyUrl;
					string dayOfWeek = "";
					// Later matches overwrite earlier ones, so the last weekday abbreviation
					// checked that appears in src decides DOW.
					if (cur_schedule.src.ToUpper().Contains("MON"))
					{
						dayOfWeek = "MONDAYS";
					}
					if (cur_schedule.src.ToUpper().Contains("TUE"))
					{
						dayOfWeek = "TUESDAYS";
					}
					if (cur_schedule.src.ToUpper().Contains("WED"))
					{
						dayOfWeek = "WEDNESDAYS";
					}
					if (cur_schedule.src.ToUpper().Contains("THU"))
					{
						dayOfWeek = "THURSDAYS";
					}
					if (cur_schedule.src.ToUpper().Contains("FRI"))
					{
						dayOfWeek = "FRIDAYS";
					}
					if (cur_schedule.src.ToUpper().Contains("SAT"))
					{
						dayOfWeek = "SATURDAYS";
					}
					if (cur_schedule.src.ToUpper().Contains("SUN"))
					{
						dayOfWeek = "SUNDAYS";
					}
					DateTime airDate = (cur_schedule.rdate + " " + cur_schedule.rtime).ToDate();
					string _dow = airDate.ToString("ddd");
					string attime = cur_schedule.rtime;

					js.src = _dow + " " + cur_schedule.rdate;
					js.rtime = attime;
					js.rdate = cur_schedule.rdate;
					js.SeriesTitle = cur_schedule.SeriesTitle;
					js.ScheduleTitle = show.ScheduleTitle;
					js.EpisodeTitle = cur_schedule.EpisodeTitle;
					// Double quotes become single quotes, e.g. a "big" night becomes a 'big'
					// night.
					js.EpisodeDescription = cur_schedule.EpisodeDescription.Replace("\"", "'");
					js.newweek = cur_schedule.newweek;
					// newweek must be at least eight characters, read as year, month and day
					// digits, so YYYYMMDD becomes YYYY-MM-DD; shorter text throws and drops the
					// entry.
					string newweekText = cur_schedule.newweek.Substring(0, 4) + "-" + cur_schedule.newweek.Substring(4, 2) + "-" + cur_schedule.newweek.Substring(6, 2);
					DateTime newweekDate = newweekText.ToDate();
					// YES only when that date equals the parsed rdate.
					js.IsNewEpisode = newweekDate.ToDate() == cur_schedule.rdate.ToDate() ? "YES" : "NO";
					js.DOW = dayOfWeek;
					string ttime = attime;
					string at_ttime = airDate.ToString("tt");
					string tamPmTime = attime;
					string exttime = airDate.ToString("mm");
					// Both branches give rtime plus the AM/PM designator of the parsed air time,
					// e.g. 9:30 at 21:30 gives 9:30PM.
					js.AirTime = (exttime == "00") ? tamPmTime + at_ttime : ttime + at_ttime;
					js.airdatestarttime = airDate;
					// Skips only entries that ScheduleWeekdays equality treats as already present.
					if (scheduleWithoutDuplicate.Contains(js))
					{
						continue;
					}
					scheduleWithoutDuplicate.Add(js);
				}
				catch (Exception ex)
				{
					// A failure in one entry drops only that entry, and nothing is logged.
					var strack = ex.StackTrace;
				}
			}
			string schedule_list = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(scheduleWithoutDuplicate.ToList());
			string schedule_res = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(scheduleWithoutDuplicate);
			// Returns a JSON array, which is [] when every entry was skipped.
			return schedule_res;
		}
	}
}
