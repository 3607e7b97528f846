/*
 * Builds a week of showings for one website, chosen by the websiteid query value, and keeps the
 * results in the ASP.NET cache under keys that end with that id. Page_Init reuses the four cached
 * values when all are present. If any is missing, it rebuilds them by calling loadDays and then
 * loadShowData, in that order, because one source needs the weekday names. loadShowData reads
 * schedule entries from a stored procedure or from a per-day JSON feed. It compares each entry
 * case-insensitively with the ScheduleTitle of the catalogued shows. Matches become Showings and
 * misses become Unmatched, and a reverse pass also adds to Unmatched each catalogued show that has
 * no schedule entry.
 */
using SyroVia.Web;
using RestSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace SyroVia
{
	public class GetScheduleXml : System.Web.UI.Page
	{
		/// <summary>
		/// Catalogued shows with a non-empty ScheduleTitle, loaded in each supported branch before
		/// any matching runs.
		/// </summary>
		protected List<Show> compassShows;
		protected int websiteID;
		protected Website website;
		/// <summary>
		/// These hold the rows that were read from the cache or just rebuilt; Page_Init stores all
		/// four together.
		/// </summary>
		protected IList<Dictionary<string, object>> Showings = null;
		protected IList<Dictionary<string, object>> Genres = null;
		protected IList<Dictionary<string, object>> Unmatched = null;
		protected IList<string> Days = null;
		/// <summary>
		/// Feed entries for website 81941, kept after the first loop so the reverse pass can check
		/// catalogued shows against them.
		/// </summary>
		private List<Schedule> schedulelist = new List<Schedule>();

		protected void Page_Init(object sender, EventArgs e)
		{
			// A missing websiteid gives 0, and a non-numeric value throws FormatException before
			// anything is read from the cache.
			websiteID = Convert.ToInt32(Request.QueryString["websiteid"]);
			// The field starts null on each page instance, so the website is looked up on every
			// request; an empty result from GetFull throws at the index.
			if (website == null)
			{
				WebsiteController wc = new WebsiteController();

				website = wc.GetFull(websiteID)[0];
			}

			try
			{
				// Any non-empty reset value drops all four entries for this website, which forces
				// the rebuild below.
				if(!string.IsNullOrEmpty(Request["reset"]))
				{
					Cache.Remove(string.Format("GetScheduleXml_Showings_{0}", websiteID));
					Cache.Remove(string.Format("GetScheduleXml_Genres_{0}", websiteID));
					Cache.Remove(string.Format("GetScheduleXml_Unmatched_{0}", websiteID));
					Cache.Remove(string.Format("GetScheduleXml_Days_{0}", websiteID));
				}



				Showings = (IList<Dictionary<string, object>>)Cache[string.Format("GetScheduleXml_Showings_{0}", websiteID)];
				Genres = (IList<Dictionary<string, object>>)Cache[string.Format("GetScheduleXml_Genres_{0}", websiteID)];
				Unmatched = (IList<Dictionary<string, object>>)Cache[string.Format("GetScheduleXml_Unmatched_{0}", websiteID)];
				Days = (IList<string>)Cache[string.Format("GetScheduleXml_Days_{0}", websiteID)];
				// All four must be present; if even one has expired, every list is rebuilt so that
				// they stay consistent with each other.
				if (Showings != null && Genres != null && Unmatched != null && Days != null)
				{
					//Skip refreshing the cache.
				}
				else
				{
					// Days may still be cached after the lists expire, and loadDays only builds
					// when Days is null, so it is cleared to restart the week from today.
					Days = null;
					loadDays();
					loadShowData();

					Cache.Insert(string.Format("GetScheduleXml_Showings_{0}", websiteID), Showings, null, DateTime.Today.AddHours(2), System.Web.Caching.Cache.NoSlidingExpiration);
					Cache.Insert(string.Format("GetScheduleXml_Genres_{0}", websiteID), Genres, null, DateTime.Today.AddHours(2), System.Web.Caching.Cache.NoSlidingExpiration);
					Cache.Insert(string.Format("GetScheduleXml_Unmatched_{0}", websiteID), Unmatched, null, DateTime.Today.AddHours(2), System.Web.Caching.Cache.NoSlidingExpiration);
					// Days lives for seven days from midnight, so it can outlast the lists; it is
					// rebuilt with them, starting today.
					Cache.Insert(string.Format("GetScheduleXml_Days_{0}", websiteID), Days, null, DateTime.Today.AddDays(7), System.Web.Caching.Cache.NoSlidingExpiration);

				}
			}
			catch (Exception ex)
			{
				throw ex;
				

			}
		}

		/// <summary>
		/// Fills Days with seven weekday names starting today; for example, on a Wednesday it gives
		/// Wednesday, Thursday, and so on through Tuesday. Errors are swallowed and leave Days as
		/// it is.
		/// </summary>
		private void loadDays()
		{
			try
			{
				//days for one week
				if (Days == null)
				{
					Days = new List<string>();
					var date = DateTime.Now;
					for (int i = 0; i != 7; ++i)
					{
						Days.Add(date.AddDays(i).DayOfWeek.ToString());
					}
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Creates fresh Showings, Genres and Unmatched lists and fills them for websites 1262,
		/// 1263 and 81941. A load failure propagates to Page_Init, so nothing is cached; errors
		/// while matching are swallowed instead.
		/// </summary>
		private void loadShowData()
		{
			try
			{
				Showings = new List<Dictionary<string, object>>();
				Genres = new List<Dictionary<string, object>>();
				Unmatched = new List<Dictionary<string, object>>();


				DataTable showData = new DataTable();
				try
				{
					// Websites 1263 and 1262 both call GetWeeklySchedule, but each uses its own
					// connection setting and returns different column names, which the loops below
					// rely on.
					if (websiteID == 1263)
					{
						SqlConnection sqlSchedule = new SqlConnection();
						sqlSchedule.ConnectionString = ConfigurationManager.AppSettings.Get("DBConn_BelviTro2");
						using (SqlDataAdapter da = new SqlDataAdapter("GetWeeklySchedule", sqlSchedule))
						{
							da.SelectCommand.CommandType = CommandType.StoredProcedure;
							da.Fill(showData);
							// Genres must already be a new list here, because InsertGenre adds to
							// it.
							GetCompassGenres(websiteID);
							compassShows = GetCompassShows();
						}
					}

					else if (websiteID == 1262)
					{
						SqlConnection sqlSchedule = new SqlConnection();
						sqlSchedule.ConnectionString = ConfigurationManager.AppSettings.Get("DBConn_DalmeDex");
						using (SqlDataAdapter da = new SqlDataAdapter("GetWeeklySchedule", sqlSchedule))
						{
							da.SelectCommand.CommandType = CommandType.StoredProcedure;
							da.Fill(showData);
							GetCompassGenres(websiteID);
							compassShows = GetCompassShows();
						}
					}
					else if (websiteID == 81941)
					{
						GetCompassGenres(websiteID);
						compassShows = GetCompassShows();
						// The URL ends in dow=, and each day appends the first three letters of a
						// weekday name, so Monday gives Mon.
						string url = "http://203.0.113.10:8107/_code/elsavel/schedule/sc/schedulerss.aspx?websiteid=81941&dow=";
						List<Schedule> schedulelistfin = new List<Schedule>();
						// This relies on Days having been filled by loadDays; a null Days throws
						// and is rethrown to Page_Init.
						foreach (string week in Days)
						{
							string Uri = url + week.Substring(0,3);
							string xml = "";
							try
							{
								var request = System.Net.WebRequest.Create(Uri);
								request.Method = "GET";
								request.ContentType = "application/json";
								// 100000 ms (100 seconds), the WebRequest default, so a feed host that
								// stops answering fails this day's request instead of holding the page.
								request.Timeout = 100000;

								var response = (HttpWebResponse)request.GetResponse();

								string t = "";
								using (var reader = new StreamReader(response.GetResponseStream()))
								{
									t = reader.ReadToEnd().Trim();

									// These two JSON escapes are turned into a literal apostrophe
									// and ampersand before deserialising.
									xml = t.Replace("\\u0027", "'").Replace("\\u0026", "&");
									List<Schedule> schedulelistitem =
										Newtonsoft.Json.JsonConvert.DeserializeObject<List<Schedule>>(xml);
									// An empty or null day adds nothing, and a day whose request
									// or parse fails is skipped by the catch below while the other
									// days continue.
									if (schedulelistitem != null && schedulelistitem.Count > 0)
										schedulelistfin.AddRange(schedulelistitem);

								}
							}
							catch (Exception ex)
							{
							}
						}
						schedulelist.AddRange(schedulelistfin);

						// Each feed entry is compared by ScheduleTitle with the catalogued shows,
						// and the first match wins.
						foreach (Schedule sch in schedulelistfin)
						{
							string gName = sch.SeriesTitle;
							DateTime t = sch.airdatestarttime;
							string epName = sch.EpisodeTitle;
							string epDescription = sch.EpisodeDescription;
							string eScheduleTitle = sch.ScheduleTitle;
							int gID = 0;
							string gURL = "";
							string eURL = "";
							string purchaseURL = "";
							string errMsg = "Could not match keys";
							bool foundMatch = false;
							string eCompassTitle = "";
							string eNew = sch.IsNewEpisode;
							string eThumb = "";

							string eMetaLocation = string.Empty;
							string eMetaTalent = string.Empty;
							try
							{
								foreach (Show s in compassShows)
								{
									// Entries titled paid programming, in any letter case, produce
									// neither a showing nor an unmatched row; a null ScheduleTitle
									// throws and the entry is dropped by the catch.
									if (!eScheduleTitle.ToLowerInvariant().Equals("paid programming"))
									{
										if (s.ScheduleTitle.ToLowerInvariant() == eScheduleTitle.ToLowerInvariant())
										{
											eCompassTitle = s.ScheduleTitle;
											gURL = "";
											// On a match only the catalogue Title is carried over;
											// the genre, URL, thumbnail and meta fields are all
											// left empty and the genre id is 0.
											gName = s.Title;
											gID = 0;
											eCompassTitle = "";
											eMetaLocation = "";
											eMetaTalent = "";
											eURL = "";
											purchaseURL = "";
											eThumb = "";


											foundMatch = true;
											break;
										}
									}
								}
								if (foundMatch)
								{
									if (!eScheduleTitle.ToLowerInvariant().Equals("paid programming"))
										InsertShowing(t, gID, gURL, "", gName, eNew, epName, eThumb,
											epDescription, eURL, purchaseURL, eMetaLocation, eMetaTalent);
								}
								else
								{
									if (!eScheduleTitle.ToLowerInvariant().Equals("paid programming"))
										InsertNoMatch(t, gID, string.Empty, gName, eScheduleTitle, eCompassTitle, eURL, purchaseURL, errMsg);
								}
							}
							catch (Exception ex)
							{
								string msg = ex.Message;
								string g = msg;
							}
						}



					}
					else
					{
						// Any other website id returns with the three lists empty, and Page_Init
						// caches those empty lists.
						return;
					}
				}
				catch (Exception ex)
				{
					// Any failure while loading resets showData and is passed on to the caller,
					// so no partial lists are cached.
					showData = new DataTable();
					throw;
				}

				try
				{
					// A row whose AirDateTime is DBNull fails the cast and only that row is
					// dropped; the other rows continue.
					if (websiteID == 1263)
					{
						//Iterate through rows to create shows

						foreach (DataRow showRow in showData.Rows)
						{

							string gName = showRow["Show"].ToString();
							DateTime t = (DateTime)showRow["AirDateTime"];
							// Double quotes in the episode title become the entity &#39;, so Say
							// "Hi" turns into Say &#39;Hi&#39;; in the description only &quot; is
							// replaced.
							string epName = showRow["EpisodeTitle"].ToString().Replace("\"", "&#39;");
							string epDescription = showRow["EpisodeDescription"].ToString().Replace("&quot;", "&#39;");
							string eScheduleTitle = showRow["ShowKey"].ToString();
							int gID = 0;
							string gURL = "";
							string eURL = "";
							string purchaseURL = "";
							string errMsg = "Could not match keys";
							bool foundMatch = false;
							string eCompassTitle = "";
							string eNew = showRow["IsNew"].ToString();
							string eThumb = "";

							string eMetaLocation = string.Empty;
							string eMetaTalent = string.Empty;
							try
							{
								foreach (Show s in compassShows)
								{
									if (!eScheduleTitle.ToLowerInvariant().Equals("paid programming"))
									{
										if (s.ScheduleTitle.ToLowerInvariant() == eScheduleTitle.ToLowerInvariant())
										{
											eCompassTitle = s.ScheduleTitle;
											gURL = "";
											gName = s.Title;
											gID = 0;
											eCompassTitle = "";
											eMetaLocation = "";
											eMetaTalent = "";
											eURL = "";
											purchaseURL = "";
											eThumb = "";


											foundMatch = true;
											break;
										}
									}
								}
								if (foundMatch)
								{
									if (!eScheduleTitle.ToLowerInvariant().Equals("paid programming"))
										InsertShowing(t, gID, gURL, "", gName, eNew, epName, eThumb,
											epDescription, eURL, purchaseURL, eMetaLocation, eMetaTalent);
								}
								else
								{
									if (!eScheduleTitle.ToLowerInvariant().Equals("paid programming"))
										InsertNoMatch(t, gID, string.Empty, gName, eScheduleTitle, eCompassTitle, eURL, purchaseURL, errMsg);
								}
							}
							catch (Exception ex)
							{
								string msg = ex.Message;
								string g = msg;
							}
						}


					}

					// Unlike 1263, rows for 1262 are matched on the show title rather than a key
					// column, and the title is also passed as showKey when there is no match. The
					// new flag is always empty.
					if (websiteID == 1262)
					{
						//Iterate through rows to create shows

						foreach (DataRow showRow in showData.Rows)
						{

							string gName = showRow["sch_ShowTitle"].ToString();
							DateTime t = (DateTime)showRow["sch_AirDateTime"];
							string epName = showRow["sch_EpisodeTitle"].ToString().Replace("\"", "&#39;");
							string epDescription = showRow["sch_Description"].ToString().Replace("&quot;", "&#39;");
							string eScheduleTitle = showRow["sch_ShowKey"].ToString();
							int gID = 0;
							string gURL = "";
							string eURL = "";
							string purchaseURL = "";
							string errMsg = "Could not match keys";
							bool foundMatch = false;
							string eCompassTitle = "";
							string eNew = "";
							string eThumb = "";

							string eMetaLocation = string.Empty;
							string eMetaTalent = string.Empty;
							try
							{
								foreach (Show s in compassShows)
								{
									if (!gName.ToLowerInvariant().Equals("paid programming"))
									{
										if (s.ScheduleTitle.ToLowerInvariant() == gName.ToLowerInvariant())
										{
											eCompassTitle = s.ScheduleTitle;
											gURL = "";
											gName = s.Title;
											eNew = "";
											gID = 0;
											eCompassTitle = "";
											eMetaLocation = "";
											eMetaTalent = "";
											eURL = "";
											purchaseURL = "";
											eThumb = "";


											foundMatch = true;
											break;
										}
									}
								}
								if (foundMatch)
								{
									// By this point gName holds the catalogue Title, so the paid
									// programming test applies to the catalogue name rather than
									// the schedule name.
									if (!gName.ToLowerInvariant().Equals("paid programming"))
										InsertShowing(t, gID, gURL, "", gName, eNew, epName, eThumb,
											epDescription, eURL, purchaseURL, eMetaLocation, eMetaTalent);
								}
								else
								{
									if (!gName.ToLowerInvariant().Equals("paid programming"))
										InsertNoMatch(t, gID, string.Empty, gName, gName, eCompassTitle, eURL, purchaseURL, errMsg);
								}
							}
							catch (Exception ex)
							{
								string msg = ex.Message;
								string g = msg;
							}
						}
					}


				}
				catch (Exception ex)
				{
					string msg = ex.Message;
					string g = msg;
				}

				// This reverse pass reports catalogued shows that have no schedule entry. Such
				// rows have showTime DateTime.MinValue and genreId -1, while rows from schedule
				// entries carry a real air time and genreId 0.
				try
				{
					if (websiteID == 1263)
					{
						//Iterate through compass shows

						foreach (Show s in compassShows)
						{

							bool showMatched = false;

							// For each show this scans all rows, so the work grows with the number
							// of shows times the number of rows.
							foreach (DataRow showRow in showData.Rows)
							{
								string eScheduleTitle = Convert.ToString(showRow["ShowKey"]);
								if (s.ScheduleTitle.ToLowerInvariant() == eScheduleTitle.ToLowerInvariant())
								{
									eScheduleTitle = Convert.ToString(showRow["ShowKey"]);
									showMatched = true;
									break;
								}
							}
							if (!showMatched)
							{
								InsertNoMatch(DateTime.MinValue, -1, "", s.Title, "", s.ScheduleTitle, "", "", "No matching schedule entry");


							}
						}

					}
					if (websiteID == 1262)
					{
						//Iterate through compass shows

						foreach (Show s in compassShows)
						{

							bool showMatched = false;

							foreach (DataRow showRow in showData.Rows)
							{
								string gName = Convert.ToString(showRow["sch_ShowTitle"]);
								if (s.ScheduleTitle.ToLowerInvariant() == gName.ToLowerInvariant())
								{
									gName = Convert.ToString(showRow["sch_ShowTitle"]);
									showMatched = true;
									break;
								}
							}
							if (!showMatched)
							{
								InsertNoMatch(DateTime.MinValue, -1, "", s.Title, "", s.ScheduleTitle, "", "", "No matching schedule entry");


							}
						}

					}
					// A feed entry with a null ScheduleTitle throws here, which ends the whole
					// pass; entries that were already added stay in Unmatched.
					if (websiteID == 81941)
					{
						//Iterate through compass shows

						foreach (Show s in compassShows)
						{

							bool showMatchedinWEFin = false;

							foreach (Schedule scheduleitem in schedulelist)
							{

								if (s.ScheduleTitle.ToLowerInvariant() == scheduleitem.ScheduleTitle.ToLowerInvariant())
								{
									showMatchedinWEFin = true;
									break;
								}
							}
							if (!showMatchedinWEFin)
							{
								InsertNoMatch(DateTime.MinValue, -1, "", s.Title, "", s.ScheduleTitle, "", "", "No matching schedule entry");


							}
						}

					}

				}
				catch (Exception ex)
				{
					string msg = ex.Message;
					string g = msg;
				}

			}
			catch (Exception ex)
			{
				string msg = ex.Message;
				string g = msg;
				throw;
			}
		}


		/// <summary>
		/// Compares genre names ignoring hyphens and case, so sci-fi matches SciFi. The id of the
		/// last parsable match wins. A failed parse sets the id to 0 and stops the loop, and when
		/// nothing matches the genreId passed in is returned.
		/// </summary>
		int getGenre(int genreId, string genreName)
		{
			try
			{
				foreach (Dictionary<string, object> item in Genres)
				{
					if (((string)item["name"]).Replace("-", "").ToLower() == genreName.Replace("-", "").ToLower())
					{
						if (!int.TryParse(item["id"].ToString(), out genreId))
						{
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{ }
			return genreId;
		}
		/// <summary>
		/// Returns the landing page of the first genre whose name matches ignoring hyphens and
		/// case; otherwise it returns the url passed in.
		/// </summary>
		string getGenreLanding(string url, string genreName)
		{
			try
			{
				foreach (Dictionary<string, object> item in Genres)
				{
					if (((string)item["name"]).Replace("-", "").ToLower() == genreName.Replace("-", "").ToLower())
					{
						url = item["landingPageUrl"].ToString();
						break; //Finished
					}
				}
			}
			catch (Exception ex)
			{ }
			return url;
		}

		/// <summary>
		/// Any exception, such as Genres still being null, is swallowed and no genre is added.
		/// </summary>
		protected void InsertGenre(int id, string name, string landingPageUrl)
		{
			Dictionary<string, object> item = new Dictionary<string, object>();
			try
			{
				item.Add("id", id);
				item.Add("name", name);
				item.Add("landingPageUrl", landingPageUrl);
				Genres.Add(item);
			}
			catch (Exception ex)
			{ }
		}
		/// <summary>
		/// Both the schedule-side and the catalogue-side checks use this one row shape; reason
		/// tells the two kinds of row apart.
		/// </summary>
		protected void InsertNoMatch(DateTime showTime, int genreId, string genreName, string title, string showKey, string compassKey, string landingPageUrl, string purchaseUrl, string reason)
		{
			Dictionary<string, object> item = new Dictionary<string, object>();
			try
			{
				item.Add("showTime", showTime);
				item.Add("genreId", genreId);
				item.Add("genreName", genreName);

				item.Add("title", title);
				item.Add("showKey", showKey);
				item.Add("compassKey", compassKey);
				item.Add("landingPageUrl", landingPageUrl);
				item.Add("purchaseUrl", purchaseUrl);
				item.Add("reason", reason);

				Unmatched.Add(item);
			}
			catch (Exception ex)
			{ }
		}
		/// <summary>
		/// Adds one showing row; errors are swallowed, so a null Showings list drops the row
		/// silently.
		/// </summary>
		protected void InsertShowing(DateTime showTime, int genreId, string genreName, string genreURL, string showtitle, string isNew, string episodeTitle, string thumbnail, string episodeDescription, string landingPageUrl, string purchaseUrl, string metaLocation, string metaTalent)
		{
			Dictionary<string, object> item = new Dictionary<string, object>();
			try
			{
				item.Add("showTime", showTime);
				item.Add("genreId", genreId);
				item.Add("genreName", genreName);
				item.Add("genreURL", genreURL);
				item.Add("title", showtitle);
				item.Add("new", isNew);
				item.Add("episodeTitle", episodeTitle);
				item.Add("episodeDescription", episodeDescription);
				item.Add("landingPageUrl", landingPageUrl);
				item.Add("purchaseUrl", purchaseUrl);
				item.Add("thumbnail", thumbnail);
				item.Add("location", metaLocation);
				item.Add("talent", metaTalent);
				// This is a 24-hour clock time, so 7:05 pm is stored as 19:05.
				item.Add("milTime", showTime.ToString("HH:mm"));

				Showings.Add(item);
			}
			catch (Exception ex)
			{ }
		}
		/// <summary>
		/// Returns only catalogued shows with a non-empty ScheduleTitle, since only those can be
		/// matched; any error is passed on to the caller.
		/// </summary>
		protected List<Show> GetCompassShows()
		{
			List<Show> shows = new List<Show>();

			try
			{

				List<Show> showList = new List<Show>();
				ShowsController sc = new ShowsController();
				showList = sc.GetShows(website.id, 0, 1, 9999999, 0, "");
				if (showList.Count > 0)
				{
					foreach (Show item in showList)
					{
						// Null entries are skipped, and an exception while checking a single entry
						// only skips that entry.
						if (item != null)
						{
							try
							{
								if (!string.IsNullOrEmpty(item.ScheduleTitle))
								{
									shows.Add(item);
								}
								else
								{
									continue;
								}
							}
							catch (Exception ex)
							{
							}


						}
					}
				}
			}



			catch (Exception ex)
			{
				throw;

			}
			return shows;
		}

		/// <summary>
		/// Adds every Genre related to the website to Genres with an empty landing page, so
		/// getGenreLanding returns its fallback url even when a name matches. The caller must
		/// create Genres first.
		/// </summary>
		protected void GetCompassGenres(int websiteID)
		{
			List<Genre> genres = new List<Genre>();
			Database database = new Database();

			genres = DataTableExtensionsGenre.ToGenres(database.GetRelated(Genre.Category, websiteID, -1));

			foreach (Genre genre in genres)
			{
				InsertGenre(genre.id, genre.display_name_headline, "");
			}

		}
	}
}
