/*
 * Builds a TV schedule banner's HTML: weekday tabs, a carousel of prime-time episodes per weekday,
 * and a grid of tonight's first five prime-time shows, all written into Literal controls.
 * Page_Init, PopulateSchedule and PopulateTodaysSchedule each get a day's episode list from cache
 * or from ScheduleController, read that day's ProgrammingInfo row for a prime-time start, keep the
 * episodes from then on, and then render and cache the markup. They share the raw-list and
 * today's-grid cache keys, so whichever fills a key first decides what the others read until it
 * expires. The per-day episode lists are instance fields, so entries added by one method remain
 * when another appends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyroVia.Web;

using System.Drawing.Imaging;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
	public partial class ScheduleBannerControl : BaseUserControl
	{
		/// <summary>
		/// Parsed from the listing-id query string on every run. Convert.ToInt32 turns a missing
		/// value into 0, while a non-numeric value throws and ends the method through its outer
		/// catch.
		/// </summary>
		protected int listingID;
		protected int start;
		protected int take;
		/// <summary>
		/// Page number from the page query string, passed straight to
		/// ScheduleController.GetScheduleList together with the fixed 9999 argument whenever a
		/// day's list is fetched.
		/// </summary>
		protected int page;
		private int _StoryID_To_Use = 0;
		/// <summary>
		/// PopulateSchedule joins this prefix to each tab's href and each carousel's element id, so
		/// that a tab and its carousel match, and it is also part of that method's HTML cache key.
		/// PopulateSchedule sets it only for three website ids; otherwise it keeps whatever the
		/// host assigned. A null value adds nothing to a concatenated string.
		/// </summary>
		public string tabindicator; 
		/// <summary>
		/// Set by PopulateSchedule alongside tabindicator for the same three website ids, and left
		/// as the host set it otherwise.
		/// </summary>
		public string scheduleurl;
		/// <summary>
		/// Site whose schedule is shown. A value of 0 means unset, and Page_Init, OnLoad and both
		/// Populate methods then copy BasePage.websiteID. It is part of every cache key, which
		/// keeps the cached data of different sites apart.
		/// </summary>
		public int websiteID { get; set; }
		/// <summary>
		/// Supplies the RSS feed gate, the group settings key and the id that chooses the tab
		/// prefix. A null value means BasePage.website is used.
		/// </summary>
		public Website website_To_Use { get; set; }
		/// <summary>
		/// A value of 0 means unset, and Page_Init or OnLoad then fill it from BasePage.storyID.
		/// The Populate methods do not fill it themselves.
		/// </summary>
		public int StoryID_To_Use
		{
			get
			{
				return _StoryID_To_Use;
			}
			set
			{
				_StoryID_To_Use = value;
			}
		}
		/// <summary>
		/// Per-weekday buckets of episodes at or after the prime-time start, filled while a
		/// carousel is rebuilt. Because they are fields, they keep earlier entries for the life of
		/// the control instance, so a second rebuild on the same instance appends to what the first
		/// left.
		/// </summary>
		private List<ScheduleWeekdays> SundayEpisodesList = new List<ScheduleWeekdays>();
		private List<ScheduleWeekdays> MondayEpisodesList = new List<ScheduleWeekdays>();
		private List<ScheduleWeekdays> TuesdayEpisodesList = new List<ScheduleWeekdays>();
		private List<ScheduleWeekdays> WednesdayEpisodesList = new List<ScheduleWeekdays>();
		private List<ScheduleWeekdays> ThursdayEpisodesList = new List<ScheduleWeekdays>();
		private List<ScheduleWeekdays> FridayEpisodesList = new List<ScheduleWeekdays>();
		private List<ScheduleWeekdays> SaturdayEpisodesList = new List<ScheduleWeekdays>();
		/// <summary>
		/// Tonight's prime-time episodes for the day grid. Page_Init appends to it, while
		/// PopulateTodaysSchedule replaces it with at most five items.
		/// </summary>
		private List<ScheduleWeekdays> TonightEpisodeList = new List<ScheduleWeekdays>();
		protected ListingPage listingPage = new ListingPage();

		/// <summary>
		/// Runs in the Init phase and, on a first request only, builds all three outputs in one
		/// pass over the weekday list: the tabs, every carousel and today's grid. Raw lists come
		/// from the site's RSS feed URL with the day appended. Exceptions inside the build are
		/// logged and swallowed, which leaves the Literals unset. Exceptions outside it, such as a
		/// bad listing-id, are logged and rethrown.
		/// </summary>
		protected void Page_Init(object sender, EventArgs e)
		{
			try
			{
				base.OnLoad(e);

				BasePage basepage = this.BasePage;

				// 2700 + 2100 is 4800 seconds, so the public response cache expires 80 minutes
				// after this request. SetValidUntilExpires(true) makes the output cache keep its
				// copy until then, even if a client sends headers asking for a fresh one.
				Response.Cache.SetExpires(DateTime.Now.AddSeconds(2700 + 2100));
				Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
				Response.Cache.SetValidUntilExpires(true);

				// Values the host set before Init take priority, and only 0 or null is replaced
				// from BasePage. These checks must therefore stay ahead of any cache key or
				// settings read.
				if (websiteID == 0)
					websiteID = this.BasePage.websiteID;

				if (website_To_Use == null)
					website_To_Use = this.BasePage.website;

				if (StoryID_To_Use == 0)
					StoryID_To_Use = basepage.storyID;

				listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
				page = Request.QueryString["page"].ToInt(1);

				// Everything below runs only on a first request; on a postback nothing here is
				// rebuilt.
				if (!IsPostBack)
				{
					string url = website_To_Use.schedule_rssfeed_url;
					// With no RSS feed URL configured, the method returns before assigning any
					// Literal.
					if (!url.IsSet())
						return;

					try
					{
						ScheduleController ctrl = new ScheduleController();
						 
						// Today's abbreviation in the current culture, for example 'Wed'. It is
						// compared case-insensitively with the weekday list entries, so it only
						// matches when the culture gives the English three-letter names used in
						// the switch below.
						string weekday_abr = DateTime.Now.ToString("ddd");
						string tabs = "";
						string list = "";
						string todays_list = "";

						Helper helper = new Helper();
						// Each entry drives one tab, one carousel and one today-grid check. The
						// switch below matches only upper-case three-letter names such as 'MON'.
						List<string> Weekdays = helper.GetWeekDayList();
						string programming_filter = "";
						foreach (var day in Weekdays)
						{
							// Raw episode list cache key, for example 'cacheKeyShowDay1263MON'.
							// PopulateSchedule and PopulateTodaysSchedule use the same key even
							// though they fetch from a different URL.
							var cacheKeyScheduleDay = "cacheKeyShowDay" + websiteID + day;

							// Check if the list of weekdays exists in cache and if not, query it from API:
							List<ScheduleWeekdays> schedule_scheduleWeekdaysList = new List<ScheduleWeekdays>();
							schedule_scheduleWeekdaysList = (List<ScheduleWeekdays>)cache.Get(cacheKeyScheduleDay);
							// An empty cached list counts as a miss. A day whose fetch returns no
							// episodes is therefore fetched again on every request instead of
							// being served from cache.
							if (schedule_scheduleWeekdaysList == null || schedule_scheduleWeekdaysList.Count == 0)
							{
								// The day name is appended straight to the configured feed URL, so
								// that URL must end exactly where the day name belongs.
								url = website_To_Use.schedule_rssfeed_url + day;
								schedule_scheduleWeekdaysList = ctrl.GetScheduleList(websiteID, url, page, 9999, day);

								// 900 + 6300 is 7200 seconds, so the raw list is kept for two
								// hours. The HTML built from it below is kept for four, so
								// rendered markup can outlive the data it came from by up to two
								// hours.
								cache.Set(cacheKeyScheduleDay, schedule_scheduleWeekdaysList, DateTime.UtcNow.AddSeconds(900 + 6300));
							}

							// Maps the day to the plural upper-case label stored in the stories
							// table's stringdata9 column. An unrecognised day falls back to
							// Monday's label.
							switch (day)
							{
								case "MON":
									programming_filter = "MONDAYS";
									break;

								case "TUE":
									programming_filter = "TUESDAYS";
									break;

								case "WED":
									programming_filter = "WEDNESDAYS";
									break;

								case "THU":
									programming_filter = "THURSDAYS";
									break;

								case "FRI":
									programming_filter = "FRIDAYS";
									break;

								case "SAT":
									programming_filter = "SATURDAYS";
									break;

								case "SUN":
									programming_filter = "SUNDAYS";
									break;

								default:
									programming_filter = "MONDAYS";
									break;
							}

							// For day 'WED' on a Wednesday this yields <li><a href='#odwed'
							// class='active'>WED</a></li>. The href must equal the carousel id
							// built below ('od' plus the lower-case day) for the tab to target it.
							tabs += "<li><a href='#od" + day.ToLower() + "' " + (day.ToLower() == weekday_abr.ToLower() ? "class='active'" : "") + ">" + day.ToUpper() + "</a></li>";

							// PopulateSchedule adds its tab prefix to its own key, so each method
							// reads back only HTML whose carousel ids match its own tabs.
							var programming_cacheKey = websiteID.ToString() + day + "html";
							// Carousel HTML cached per site and day, for example '1263MONhtml'. It
							// is null on a miss, which is why the += below can start from it.
							string programming_data = (string)cache.Get(programming_cacheKey);

							var cacheKeyScheduleForToDayHTML = "cacheKeyScheduleForToDayHTML" + websiteID + day;
							// Read for every day, but this method only ever fills today's key,
							// because the grid loop below keeps episodes only when the day is
							// today.
							todays_list = (string)cache.Get(cacheKeyScheduleForToDayHTML);

							// A cache hit skips the database query and all bucket filling, so the
							// per-day lists stay empty on that path.
							if (!programming_data.IsSet() || programming_data == "")
							{
								// Looks up the programming row for this site and weekday label;
								// its StartTime sets the prime-time cut-off.
								ProgrammingInfo programmingInfo = db.Query("select * from stories where category=" + ProgrammingInfo.Category + " and intdata2=" + websiteID + " and stringdata9='" + programming_filter + "'").GetTable().ToProgrammingInfo();

								// Whatever StoryID_To_Use holds, the conditional adds one hour, so
								// a StartTime of 19:00 becomes a cut-off of 20:00. Later tests
								// compare only the time of day, never the date.
								DateTime primetimeStart = programmingInfo.StartTime.AddHours(StoryID_To_Use == 31912 ? 1 : 1); // Add 1 hr to convert to EST 
								DateTime primetimeEnd = programmingInfo.EndTime.AddHours(StoryID_To_Use == 31912 ? 1 : 1);

								List<ScheduleWeekdays> sortedSchedule = schedule_scheduleWeekdaysList.OrderBy(s => s.airdatestarttime).ToList();
								// An episode lands in a bucket only if day names that weekday, the
								// episode's own airdatestarttime falls on it, and its time of day
								// is at or after the cut-off. With a 20:00 cut-off on 'FRI', a
								// Friday 20:30 show is kept, while a Friday 19:30 or Saturday
								// 21:00 show is not.
								foreach (var item in schedule_scheduleWeekdaysList)
								{
									if (((day.ToUpperInvariant().Contains("SUN")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											SundayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("MON")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											MondayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("TUE")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											TuesdayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("WED")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											WednesdayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("THU")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											ThursdayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("FRI")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											FridayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("SAT")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											SaturdayEpisodesList.Add(item);
								}
								// Each day's block renders only its own bucket, sorted by
								// airdatestarttime, into a carousel whose id is 'od' plus the
								// lower-case day. A day with no kept episodes adds no markup.
								if (day.ToUpper() == "SUN" && SundayEpisodesList.Count > 0 && SundayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									List<ScheduleWeekdays> theday = SundayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='od" + day.ToLower() + "'>";
									foreach (var item in theday)
									{
										// The time shows as 12-hour hh:mm with leading zeros
										// trimmed, plus the upper-case designator. So 20:05
										// becomes '8:05' with 'PM', and 10:30 stays '10:30'.
										programming_data += @"<div class='carousel-cell'>
                                                    <div class='show-time'>
                                                        <strong>{0}</strong>{1} ET
                                                    </div>
                                                    <div class='show-title'>{2}</div>
                                                </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								if (day.ToUpper() == "MON" && MondayEpisodesList.Count > 0 && MondayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									List<ScheduleWeekdays> theday = MondayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='od" + day.ToLower() + "'>";
									foreach (var item in theday)
									{
										programming_data += @"<div class='carousel-cell'>
                                                    <div class='show-time'>
                                                        <strong>{0}</strong>{1} ET
                                                    </div>
                                                    <div class='show-title'>{2}</div>
                                                </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								if (day.ToUpper() == "TUE" && TuesdayEpisodesList.Count > 0 && TuesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									List<ScheduleWeekdays> theday = TuesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='od" + day.ToLower() + "'>";
									foreach (var item in theday)
									{
										programming_data += @"<div class='carousel-cell'>
                                                    <div class='show-time'>
                                                        <strong>{0}</strong>{1} ET
                                                    </div>
                                                    <div class='show-title'>{2}</div>
                                                </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								if (day.ToUpper() == "WED" && WednesdayEpisodesList.Count > 0 && WednesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									// From Wednesday on, the field itself is replaced by a sorted
									// list, whereas Sunday to Tuesday sort into a local. Either
									// way, the rendered order is by airdatestarttime.
									WednesdayEpisodesList = WednesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();

									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='od" + day.ToLower() + "'>";
									foreach (var item in WednesdayEpisodesList)
									{
										programming_data += @"<div class='carousel-cell'>
                                                    <div class='show-time'>
                                                        <strong>{0}</strong>{1} ET
                                                    </div>
                                                    <div class='show-title'>{2}</div>
                                                </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								if (day.ToUpper() == "THU" && ThursdayEpisodesList.Count > 0 && ThursdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									ThursdayEpisodesList = ThursdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();

									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='od" + day.ToLower() + "'>";
									foreach (var item in ThursdayEpisodesList)
									{
										programming_data += @"<div class='carousel-cell'>
                                                    <div class='show-time'>
                                                        <strong>{0}</strong>{1} ET
                                                    </div>
                                                    <div class='show-title'>{2}</div>
                                                </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";

								}

								if (day.ToUpper() == "FRI" && FridayEpisodesList.Count > 0 && FridayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									FridayEpisodesList = FridayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();

									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='od" + day.ToLower() + "'>";
									foreach (var item in FridayEpisodesList)
									{
										programming_data += @"<div class='carousel-cell'>
                                                    <div class='show-time'>
                                                        <strong>{0}</strong>{1} ET
                                                    </div>
                                                    <div class='show-title'>{2}</div>
                                                </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								if (day.ToUpper() == "SAT" && SaturdayEpisodesList.Count > 0 && SaturdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									SaturdayEpisodesList = SaturdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();

									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='od" + day.ToLower() + "'>";
									foreach (var item in SaturdayEpisodesList)
									{
										programming_data += @"<div class='carousel-cell'>
                                                <div class='show-time'>
                                                    <strong>{0}</strong>{1} ET
                                                </div>
                                                <div class='show-title'>{2}</div>
                                            </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								// Kept for four hours (3600 * 4 = 14400 seconds). A day that
								// produced no markup stays uncached and is rebuilt, with another
								// query, on the next request.
								if (programming_data != null)
									cache.Set(programming_cacheKey, programming_data, DateTime.UtcNow.AddSeconds(3600 * 4));

							}

							// Add the episode data to the output string
							list += programming_data;

							// ADD TO DAY SCHEDULE GRID:
							if (todays_list == null || todays_list == "")
							{
								// The today-grid path does its own programming lookup because it
								// runs whenever today's cached grid is missing, even when the
								// carousel came from cache.
								ProgrammingInfo programmingInfo = db.Query("select * from stories where category=" + ProgrammingInfo.Category + " and intdata2=" + websiteID + " and stringdata9='" + programming_filter + "'").GetTable().ToProgrammingInfo();

								DateTime primetimeStart = programmingInfo.StartTime.AddHours(StoryID_To_Use == 31912 ? 1 : 1); // Add 1 hr to convert to EST 
								DateTime primetimeEnd = programmingInfo.EndTime.AddHours(StoryID_To_Use == 31912 ? 1 : 1);

								var data = schedule_scheduleWeekdaysList.OrderBy(s => s.airdatestarttime).ToList();

								foreach (var item in data)
								{
									// Only today's entry adds to TonightEpisodeList. It uses the
									// same weekday and cut-off tests as the carousel, but over the
									// list sorted by airdatestarttime, so the grid shows
									// programmes in airing order.
									if (((day.ToUpperInvariant().Contains("SUN")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											if (weekday_abr.ToUpper() == day.ToUpperInvariant())
												TonightEpisodeList.Add(item);
									if (((day.ToUpperInvariant().Contains("MON")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											if (weekday_abr.ToUpper() == day.ToUpperInvariant())
												TonightEpisodeList.Add(item);
									if (((day.ToUpperInvariant().Contains("TUE")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											if (weekday_abr.ToUpper() == day.ToUpperInvariant())
												TonightEpisodeList.Add(item);
									if (((day.ToUpperInvariant().Contains("WED")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											if (weekday_abr.ToUpper() == day.ToUpperInvariant())
												TonightEpisodeList.Add(item);
									if (((day.ToUpperInvariant().Contains("THU")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											if (weekday_abr.ToUpper() == day.ToUpperInvariant())
												TonightEpisodeList.Add(item);
									if (((day.ToUpperInvariant().Contains("FRI")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											if (weekday_abr.ToUpper() == day.ToUpperInvariant())
												TonightEpisodeList.Add(item);
									if (((day.ToUpperInvariant().Contains("SAT")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											if (weekday_abr.ToUpper() == day.ToUpperInvariant())
												TonightEpisodeList.Add(item);
								}

								// Other days get an empty sequence, which leaves todays_list null,
								// so nothing is cached under their keys. Today gets the first five
								// entries; for example, seven kept shows yield the five earliest.
								var current_list = weekday_abr.ToUpper() == day.ToUpperInvariant() ? TonightEpisodeList.Take(5) : Enumerable.Empty<ScheduleWeekdays>();

								foreach (var item in current_list)
								{
									// Each row carries the trimmed time, the designator followed
									// by '/ET', and the series title. These rows have no column
									// classes, unlike PopulateTodaysSchedule's rows stored under
									// the same key.
									todays_list += @"<div class='col-sm listing-item'>
                            <div class='row'>
                                <div class='time'>
                                    <strong>{0}</strong>
                                    <span>{1}/ET</span>
                                </div>
                                <div class='label'>
                                    {2}
                                </div>
                            </div>
                        </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
								}
								// Cached for four hours under the key that PopulateTodaysSchedule
								// also reads, so until expiry that method serves this markup in
								// place of its own.
								if (todays_list != null)
									cache.Set(cacheKeyScheduleForToDayHTML, todays_list, DateTime.UtcNow.AddSeconds(3600 * 4));

							}
						}

						// Tabs and carousels are the concatenation across all days, in the order
						// of the weekday list.
						scheduletabs.Text = tabs;
						scheduleHTML.Text = list;
						// The day grid is read back from cache by today's upper-cased
						// abbreviation, not from todays_list, which by now holds the last day's
						// value. If nothing was cached for today, the Literal gets null.
						scheduleDayHTML.Text = (string)cache.Get("cacheKeyScheduleForToDayHTML" + websiteID + weekday_abr.ToUpper());
					}
					catch (Exception ex)
					{
						// Build failures, such as a throwing fetch or query, are logged and
						// swallowed. The Literals stay unassigned because assignment comes last.
						log.Exception(ex, ex.Message + " : " + ex.StackTrace);
					}
				}
			}
			catch (Exception ex)
			{
				// Failures before the build, such as a non-numeric listing-id, are logged and
				// passed back to the page.
				log.Exception(ex, ex.Message + " : " + ex.StackTrace);
				throw ex;
			}
		}

		/// <summary>
		/// Load-phase pass that runs the base load handling and then fills from BasePage any of the
		/// three host-settable values still at 0 or null, so code running later in the lifecycle
		/// sees them set.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			BasePage basepage = this.BasePage;

			if (websiteID == 0)
				websiteID = this.BasePage.websiteID;

			if (StoryID_To_Use == 0)
				StoryID_To_Use = basepage.storyID;

			if (website_To_Use == null)
				website_To_Use = this.BasePage.website;
		}

		/// <summary>
		/// Rebuilds only the tabs and carousels, and writes them to both the regular and the portal
		/// Literals. Unlike Page_Init, it takes a tab prefix from the website id and fetches raw
		/// lists from a group-settings URL ending in '.json'. The RSS feed URL only decides whether
		/// anything runs. Inner failures are logged and swallowed; outer ones are logged and
		/// rethrown.
		/// </summary>
		public void PopulateSchedule()
		{
			try
			{
				BasePage basepage = this.BasePage;

				if (websiteID == 0)
					websiteID = this.BasePage.websiteID;

				if (website_To_Use == null)
					website_To_Use = this.BasePage.website;

				listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
				page = Request.QueryString["page"].ToInt(1);

				if (!IsPostBack)
				{
					string url = website_To_Use.schedule_rssfeed_url;
					if (!url.IsSet())
						return;

					try
					{
						ScheduleController ctrl = new ScheduleController();

						string weekday_abr = DateTime.Now.ToString("ddd");
						string tabs = "";
						string list = "";
						string todays_list = "";

						Helper helper = new Helper();
						List<string> Weekdays = helper.GetWeekDayList();
						string programming_filter = "";

						// Set EX tab indication
						if (website_To_Use.id == 1263)
						{
							// The prefix chosen here flows into the tab hrefs, the carousel ids
							// and the HTML cache key below. Changing it leaves the HTML cached
							// under the old key unused until it expires.
							tabindicator = "od";
							scheduleurl = "https://www.channel-one.example/schedule";
						}
						else if (website_To_Use.id == 1262)
						{
							tabindicator = "torriria";
							scheduleurl = "https://www.channel-two.example/schedule";
						}
						else if (website_To_Use.id == 81941)
						{
							tabindicator = "sc";
							scheduleurl = "https://www.channel-three.example/schedule";
						}

						foreach (var day in Weekdays)
						{
							// Same raw-list key as Page_Init and PopulateTodaysSchedule. Whichever
							// method fetches first stores its list, and the others use it for two
							// hours, whatever URL they would have used.
							var cacheKeyScheduleDay = "cacheKeyShowDay" + websiteID + day;

							// Check if the list of weekdays exists in cache and if not, query it from API:
							List<ScheduleWeekdays> schedule_scheduleWeekdaysList = new List<ScheduleWeekdays>();
							schedule_scheduleWeekdaysList = (List<ScheduleWeekdays>)cache.Get(cacheKeyScheduleDay);
							if (schedule_scheduleWeekdaysList == null || schedule_scheduleWeekdaysList.Count == 0)
							{
								if (schedule_scheduleWeekdaysList == null || schedule_scheduleWeekdaysList.Count == 0)
								{
									GroupSettings groupSettings = new GroupSettings();
									// This first lookup uses website_To_Use's settings key. It is
									// replaced below when WebsiteService finds the site by
									// websiteID, so the fetched site's settings key takes
									// priority.
									List<GroupSetting> groupSettingsByGroup = groupSettings.GetByGroup(website_To_Use.settings_key);

									string schedule_url = "";

									SyroVia.Web.WebsiteService websiteService = new WebsiteService();
									var websitesArray = websiteService.GetWebsiteById(websiteID);

									if (websitesArray.Length > 0)
									{
										var website = websitesArray[0];
										groupSettingsByGroup = groupSettings.GetByGroup(website.settings_key);

										if (groupSettingsByGroup.Count > 0)
										{
											// Keys are matched case-insensitively by upper-casing
											// both sides. The fetch URL is the schedule_url value
											// followed by the schedule_base_filename value.
											schedule_url = groupSettingsByGroup.FirstOrDefault(f => f.Key.ToUpper() == "schedule_url".ToUpper()).Value.ToString();
											schedule_url += groupSettingsByGroup.FirstOrDefault(f => f.Key.ToUpper() == "schedule_base_filename".ToUpper()).Value.ToString();
										}
									}

									// With schedule_url 'feeds/' and base filename 'week_', day
									// 'MON' gives 'feeds/week_MON.json'. If no settings were
									// found, schedule_url stays empty and the URL is just
									// 'MON.json'.
									url = schedule_url + day + ".json";
									schedule_scheduleWeekdaysList = ctrl.GetScheduleList(websiteID, url, page, 9999, day);
									cache.Set(cacheKeyScheduleDay, schedule_scheduleWeekdaysList, DateTime.UtcNow.AddSeconds(900 + 6300));
								}
							}

							switch (day)
							{
								case "MON":
									programming_filter = "MONDAYS";
									break;

								case "TUE":
									programming_filter = "TUESDAYS";
									break;

								case "WED":
									programming_filter = "WEDNESDAYS";
									break;

								case "THU":
									programming_filter = "THURSDAYS";
									break;

								case "FRI":
									programming_filter = "FRIDAYS";
									break;

								case "SAT":
									programming_filter = "SATURDAYS";
									break;

								case "SUN":
									programming_filter = "SUNDAYS";
									break;

								default:
									programming_filter = "MONDAYS";
									break;
							}

							// Same tab markup as Page_Init but with tabindicator as the prefix. A
							// null prefix concatenates as nothing, giving '#mon'.
							tabs += "<li><a href='#" + tabindicator + day.ToLower() + "' " + (day.ToLower() == weekday_abr.ToLower() ? "class='active'" : "") + ">" + day.ToUpper() + "</a></li>";

							// For example, '1263MONhtml_od' for prefix 'od'; a null prefix gives
							// '1263MONhtml_'.
							var programming_cacheKey = websiteID.ToString() + day + "html_" + tabindicator;
							string programming_data = (string)cache.Get(programming_cacheKey);

							var cacheKeyScheduleForToDayHTML = "cacheKeyScheduleForToDayHTML" + websiteID + day;
							todays_list = (string)cache.Get(cacheKeyScheduleForToDayHTML);

							// Rebuilt from the same buckets and cut-off rule as Page_Init. Because
							// the buckets are fields, a rebuild on an instance where Page_Init
							// already filled them also renders those entries.
							if (!programming_data.IsSet() || programming_data == "")
							{
								ProgrammingInfo programmingInfo = db.Query("select * from stories where category=" + ProgrammingInfo.Category + " and intdata2=" + websiteID + " and stringdata9='" + programming_filter + "'").GetTable().ToProgrammingInfo();

								DateTime primetimeStart = programmingInfo.StartTime.AddHours(StoryID_To_Use == 31912 ? 1 : 1); // Add 1 hr to convert to EST 
								DateTime primetimeEnd = programmingInfo.EndTime.AddHours(StoryID_To_Use == 31912 ? 1 : 1);

								List<ScheduleWeekdays> sortedSchedule = schedule_scheduleWeekdaysList.OrderBy(s => s.airdatestarttime).ToList();
								foreach (var item in schedule_scheduleWeekdaysList)
								{
									if (((day.ToUpperInvariant().Contains("SUN")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											SundayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("MON")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											MondayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("TUE")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											TuesdayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("WED")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											WednesdayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("THU")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											ThursdayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("FRI")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											FridayEpisodesList.Add(item);
									if (((day.ToUpperInvariant().Contains("SAT")) && (item.airdatestarttime.ToString("ddd").ToUpper().Contains(day.ToUpper()))))
										if (item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay)
											SaturdayEpisodesList.Add(item);
								}
								if (day.ToUpper() == "SUN" && SundayEpisodesList.Count > 0 && SundayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									List<ScheduleWeekdays> theday = SundayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
									// The id is the prefix plus a fixed lower-case day. It matches
									// the tab href built from day.ToLower() as long as the weekday
									// list uses these names.
									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='{0}sun'>".Plug(tabindicator);
									foreach (var item in theday)
									{
										programming_data += @"<div class='carousel-cell'>
                                                <div class='show-time'>
                                                    <strong>{0}</strong>{1} ET
                                                </div>
                                                <div class='show-title'>{2}</div>
                                            </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								if (day.ToUpper() == "MON" && MondayEpisodesList.Count > 0 && MondayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									List<ScheduleWeekdays> theday = MondayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='{0}mon'>".Plug(tabindicator);
									foreach (var item in theday)
									{
										programming_data += @"<div class='carousel-cell'>
                                                <div class='show-time'>
                                                    <strong>{0}</strong>{1} ET
                                                </div>
                                                <div class='show-title'>{2}</div>
                                            </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								if (day.ToUpper() == "TUE" && TuesdayEpisodesList.Count > 0 && TuesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									List<ScheduleWeekdays> theday = TuesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();
									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='{0}tue'>".Plug(tabindicator);
									foreach (var item in theday)
									{
										programming_data += @"<div class='carousel-cell'>
                                                <div class='show-time'>
                                                    <strong>{0}</strong>{1} ET
                                                </div>
                                                <div class='show-title'>{2}</div>
                                            </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								if (day.ToUpper() == "WED" && WednesdayEpisodesList.Count > 0 && WednesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									WednesdayEpisodesList = WednesdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();

									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='{0}wed'>".Plug(tabindicator);
									foreach (var item in WednesdayEpisodesList)
									{
										programming_data += @"<div class='carousel-cell'>
                                                <div class='show-time'>
                                                    <strong>{0}</strong>{1} ET
                                                </div>
                                                <div class='show-title'>{2}</div>
                                            </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								if (day.ToUpper() == "THU" && ThursdayEpisodesList.Count > 0 && ThursdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									ThursdayEpisodesList = ThursdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();

									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='{0}thu'>".Plug(tabindicator);
									foreach (var item in ThursdayEpisodesList)
									{
										programming_data += @"<div class='carousel-cell'>
                                                <div class='show-time'>
                                                    <strong>{0}</strong>{1} ET
                                                </div>
                                                <div class='show-title'>{2}</div>
                                            </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";

								}

								if (day.ToUpper() == "FRI" && FridayEpisodesList.Count > 0 && FridayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									FridayEpisodesList = FridayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();

									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='{0}fri'>".Plug(tabindicator);
									foreach (var item in FridayEpisodesList)
									{
										programming_data += @"<div class='carousel-cell'>
                                                <div class='show-time'>
                                                    <strong>{0}</strong>{1} ET
                                                </div>
                                                <div class='show-title'>{2}</div>
                                            </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								if (day.ToUpper() == "SAT" && SaturdayEpisodesList.Count > 0 && SaturdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList().Count > 0)
								{
									SaturdayEpisodesList = SaturdayEpisodesList.OrderBy(x => x.airdatestarttime).ToList();

									programming_data += "<div class='schedule-carousel wrapper fixed-padding' id='{0}sat'>".Plug(tabindicator);
									foreach (var item in SaturdayEpisodesList)
									{
										programming_data += @"<div class='carousel-cell'>
                                            <div class='show-time'>
                                                <strong>{0}</strong>{1} ET
                                            </div>
                                            <div class='show-title'>{2}</div>
                                        </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
									}
									programming_data += "</div><!-- .tab -->";
								}

								// Like Page_Init, this stores the HTML only when it was rebuilt
								// and some markup was produced.
								if (programming_data != null)
									cache.Set(programming_cacheKey, programming_data, DateTime.UtcNow.AddSeconds(3600 * 4));
							}

							// Add the episode data to the output string
							list += programming_data;
						}
						scheduletabs.Text = tabs;
						scheduleHTML.Text = list;
						// The portal Literals receive the same strings as the regular ones.
						portalscheduletabs.Text = tabs;
						portalscheduleHTML.Text = list;
					}
					catch (Exception ex)
					{
						log.Exception(ex, ex.Message + " : " + ex.StackTrace);
					}
				}
			}
			catch (Exception ex)
			{
				log.Exception(ex, ex.Message + " : " + ex.StackTrace);
				throw ex;
			}
		}

		/// <summary>
		/// Builds only today's grid. It fetches today's raw list if that list is not cached, keeps
		/// episodes at or after the programming start, and renders up to five rows into
		/// scheduleDayHTML. It uses the group-settings URL like PopulateSchedule but does not check
		/// the RSS feed setting. Its outer catch logs without rethrowing, so even a bad listing-id
		/// leaves the page running.
		/// </summary>
		public void PopulateTodaysSchedule()
		{
			try
			{
				BasePage basepage = this.BasePage;

				if (websiteID == 0)
					websiteID = this.BasePage.websiteID;

				if (website_To_Use == null)
					website_To_Use = this.BasePage.website;

				listingID = Convert.ToInt32(Request.QueryString["listing-id"]);
				page = Request.QueryString["page"].ToInt(1);

				if (!IsPostBack)
				{
                    string url = "";

					try
					{
						ScheduleController ctrl = new ScheduleController();

						string weekday_abr = DateTime.Now.ToString("ddd");
						string tabs = "";
						string list = "";
						string todays_list = "";

						Helper helper = new Helper();
						string programming_filter = "";

						// Today's upper-cased abbreviation, for example 'THU', used both as the
						// cache-key suffix and as the day name in the fetch URL.
						var day = DateTime.Now.ToString("ddd").ToUpper();
						var cacheKeyScheduleDay = "cacheKeyShowDay" + websiteID + day;

						// Check if the list of weekdays exists in cache and if not, query it from API:
						List<ScheduleWeekdays> schedule_scheduleWeekdaysList = new List<ScheduleWeekdays>();
						schedule_scheduleWeekdaysList = (List<ScheduleWeekdays>)cache.Get(cacheKeyScheduleDay);
						// Fetched the same way as in PopulateSchedule, with the same two-hour
						// expiry and the same rule that an empty list counts as a miss.
						if (schedule_scheduleWeekdaysList == null || schedule_scheduleWeekdaysList.Count == 0)
						{
								GroupSettings groupSettings = new GroupSettings();
								List<GroupSetting> groupSettingsByGroup = groupSettings.GetByGroup(website_To_Use.settings_key);

								string schedule_url = "";

								SyroVia.Web.WebsiteService websiteService = new WebsiteService();
								var websitesArray = websiteService.GetWebsiteById(websiteID);

								if (websitesArray.Length > 0)
								{
									var website = websitesArray[0];
									groupSettingsByGroup = groupSettings.GetByGroup(website.settings_key);

									if (groupSettingsByGroup.Count > 0)
									{
										schedule_url = groupSettingsByGroup.FirstOrDefault(f => f.Key.ToUpper() == "schedule_url".ToUpper()).Value.ToString();
										schedule_url += groupSettingsByGroup.FirstOrDefault(f => f.Key.ToUpper() == "schedule_base_filename".ToUpper()).Value.ToString();
									}
								}

								url = schedule_url + day + ".json";
								schedule_scheduleWeekdaysList = ctrl.GetScheduleList(websiteID, url, page, 9999, day);
								cache.Set(cacheKeyScheduleDay, schedule_scheduleWeekdaysList, DateTime.UtcNow.AddSeconds(900 + 6300));
						}

						switch (day)
						{
							case "MON":
								programming_filter = "MONDAYS";
								break;

							case "TUE":
								programming_filter = "TUESDAYS";
								break;

							case "WED":
								programming_filter = "WEDNESDAYS";
								break;

							case "THU":
								programming_filter = "THURSDAYS";
								break;

							case "FRI":
								programming_filter = "FRIDAYS";
								break;

							case "SAT":
								programming_filter = "SATURDAYS";
								break;

							case "SUN":
								programming_filter = "SUNDAYS";
								break;

							default:
								programming_filter = "MONDAYS";
								break;
						}

						List<ScheduleWeekdays> sortedSchedule = schedule_scheduleWeekdaysList.OrderBy(s => s.airdatestarttime).ToList();

						ProgrammingInfo programmingInfo = db.Query("select * from stories where category=" + ProgrammingInfo.Category + " and intdata2=" + websiteID + " and stringdata9='" + programming_filter + "'").GetTable().ToProgrammingInfo();

						// Here the shift is a plain one hour, without the StoryID_To_Use
						// conditional the other methods carry. For example, a StartTime of 18:30
						// gives a cut-off of 19:30.
						DateTime primetimeStart = programmingInfo.StartTime.AddHours(1); // Add 1 hr to convert to EST 
						DateTime primetimeEnd = programmingInfo.EndTime.AddHours(1);

						// Unlike the other methods, episodes are not checked against today's
						// weekday. Every entry in the fetched list at or after the cut-off time of
						// day is kept, in airing order.
						List<ScheduleWeekdays> primetimeSchedule = sortedSchedule.Where(item => item.airdatestarttime.TimeOfDay >= primetimeStart.TimeOfDay).ToList();
						// Replaces the field instead of appending to it, so at most five episodes
						// are rendered; if three are kept, all three are.
						TonightEpisodeList = primetimeSchedule.Take(5).ToList();

						var cacheKeyScheduleForToDayHTML = "cacheKeyScheduleForToDayHTML" + websiteID + day;
						// Shared with Page_Init's grid. On a hit, whichever method's markup was
						// cached first is served, and TonightEpisodeList is computed but not
						// rendered.
						todays_list = (string)cache.Get(cacheKeyScheduleForToDayHTML);

						// ADD TO DAY SCHEDULE GRID:
						if (todays_list == null || todays_list == "")
						{
							foreach (var item in TonightEpisodeList)
							{
								// Same fields as Page_Init's rows, but the time and label also
								// carry col-sm-6 classes.
								todays_list += @"<div class='col-sm listing-item'>
                                        <div class='row'>
                                            <div class='time col-sm-6'>
                                                <strong>{0}</strong>
                                                <span>{1}/ET</span>
                                            </div>
                                            <div class='label col-sm-6'>
                                                {2}
                                            </div>
                                        </div>
                                    </div>".Plug(item.airdatestarttime.ToString("hh:mm").TrimStart('0'), item.airdatestarttime.ToString("tt").ToUpper(), item.SeriesTitle);
							}
							// Stored only when rebuilt and some markup was produced, so cache hits
							// do not push the 4-hour expiry forward.
							if (todays_list != null)
								cache.Set(cacheKeyScheduleForToDayHTML, todays_list, DateTime.UtcNow.AddSeconds(3600 * 4));
						}

						// On a cache hit this is the cached HTML. On a miss with no kept episodes,
						// todays_list stays null and so does the Literal.
						scheduleDayHTML.Text = todays_list;
					}
					catch (Exception ex)
					{
						log.Exception(ex, ex.Message + " : " + ex.StackTrace);
					}
				}
			}
			catch (Exception ex)
			{
				log.Exception(ex, ex.Message + " : " + ex.StackTrace);
			}
		}
	}
}
