/*
 * Serves schedule data for a request as RSS-style XML, script-style text or plain JSON, chosen by
 * query-string values. ASP.NET calls Page_Init, Page_Load and Page_PreRender in that order.
 * parseRequest first fills the private settings fields. getData then registers XSLT parameters
 * and, for type schedule_feed without a detail ID, builds the JSON feed into _jsonDoc. PreRender
 * then clears the response and writes either _jsonDoc or the XSLT transform of _xDoc, with the
 * fields and the shared _xmlArgs list carrying state between these stages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Xml;
using System.Xml.Xsl;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using SyroVia;
using Schedule = Elsavel.Data.Schedule;
using Show = Elsavel.Data.Show;

namespace BelviTro
{
	public class ResetRSS : System.Web.UI.Page
	{

		#region Declarations
		//xml settings
		private enum rssType : int
		{
			/// <summary>
			/// Query values for type are matched against these names after lowercasing; a missing
			/// or unknown type leaves news, the zero value.
			/// </summary>
			news,
			events,
			schedule,
			video,
			shows,
			shows_featured_video,
			schedule_feed
		}
		private enum sortType : int
		{
			/// <summary>
			/// A missing or unknown sort stays at none, which getData passes to the stylesheet as
			/// an empty string.
			/// </summary>
			none,
			talent,
			location,
			title
		}
		private enum outputType : int
		{
			/// <summary>
			/// rss is also the field's initial value; json prefixes the output with a script
			/// variable assignment, while json_new writes the built JSON as is.
			/// </summary>
			rss,
			json,
			jsonv,
			json_new
		}
		private enum storyType : int
		{
			/// <summary>
			/// full is the zero value, so it applies when story is absent.
			/// </summary>
			full,
			teaser
		}
		private enum callFrom : int
		{
			/// <summary>
			/// app is the initial value of _callFrom; the choice reaches only the stylesheet, as
			/// the callfrom parameter.
			/// </summary>
			app,
			feedreader,
		}

		private rssType _type;
		private sortType _sort;
		private outputType _output = outputType.rss;
		private storyType _story;
		private callFrom _callFrom = callFrom.app;

		private string _filter;
		private bool _ignoreAds;
		/// <summary>
		/// Stays null unless detailid parses as a long; any non-null value sends getData down the
		/// detail path instead of building the schedule feed.
		/// </summary>
		private long? _detailID = null;

		private string _transformTemplate = string.Empty;

		/// <summary>
		/// Source document for every output except json_new; writeXML rewrites its links and
		/// transforms it.
		/// </summary>
		private XmlDocument _xDoc;
		private string _jsonDoc;
		private string AccountID = "ACCOUNT_ID";
		/// <summary>
		/// Filled once in getData and reused by transform, so every stylesheet run sees the same
		/// five parameters.
		/// </summary>
		private System.Xml.Xsl.XsltArgumentList _xmlArgs = new System.Xml.Xsl.XsltArgumentList();
		/// <summary>
		/// Site whose shows are looked up; stays 0 when websiteid is absent.
		/// </summary>
		private int websiteID;
		/// <summary>
		/// Day text from the query string, passed unchanged to build_schedule; null when dow is
		/// absent.
		/// </summary>
		public string dow;

		#endregion


		protected void Page_Init(object sender, EventArgs e)
		{
			// Runs before Page_Load, so every field getData reads is already set from the query
			// string.
			parseRequest();
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			getData(_type, _sort, _filter, websiteID);
		}

		protected void Page_PreRender(object sender, EventArgs e)
		{
			// Clears anything already buffered so the body holds only the chosen format.
			Response.Clear();

			if (_output == outputType.rss)
			{
				Response.ContentType = "text/xml";
				Response.Write("<?xml version='1.0' encoding='utf-8'?>");
				writeXML(_xDoc, _transformTemplate, _ignoreAds);
			}
			else if (_output == outputType.jsonv)
			{
				Response.ContentType = "text/plain";

				writeXML(_xDoc, _transformTemplate, _ignoreAds);
			}
			else if (_output == outputType.json_new)
			{
				Response.ContentType = "text/plain";

				Response.Write(_jsonDoc);
			}
			else
			{
				Response.ContentType = "text/plain";

				// The variable assignment in front lets a client load the result as a script that
				// defines jsondata.
				Response.Write("var jsondata = ");
				writeXML(_xDoc, _transformTemplate, _ignoreAds);
			}

		}

		private void parseRequest()
		{
			try
			{
				// Request["dow"] returns the query-string value here, since the request indexer
				// looks in the query string first.
				if (!string.IsNullOrEmpty(Request.QueryString["dow"]))
				{
				dow =Request["dow"];
				}
				//parse type
				if (!string.IsNullOrEmpty(Request["type"]))
				{
					// The enum names are lowercase and the match is case-sensitive, so lowercasing
					// matters: type=Schedule_Feed becomes schedule_feed and parses, while type=rss
					// is not a name and is ignored.
					if (Enum.IsDefined(typeof(rssType), Request["type"].ToLower()))
					{
						_type = (rssType)Enum.Parse(typeof(rssType), Request["type"].ToLower());
					}
				}

				//parse sort
				if (!string.IsNullOrEmpty(Request["sort"]))
				{
					if (Enum.IsDefined(typeof(sortType), Request["sort"].ToLower()))
					{
						_sort = (sortType)Enum.Parse(typeof(sortType), Request["sort"].ToLower());
					}
				}

				//parse filter
				if (!string.IsNullOrEmpty(Request["filter"]))
				{
					_filter = Request["filter"].ToLower();
				}

				//parse detail id
				if (!string.IsNullOrEmpty(Request["detailid"]))
				{
					long i = 0;
					// Non-numeric values such as detailid=abc are ignored and leave _detailID
					// null; detailid=42 sets 42.
					if (long.TryParse(Request["detailid"], out i))
					{
						_detailID = i;
					}
				}

				//parse ignoreads
				if (!string.IsNullOrEmpty(Request["ignoreads"]))
				{
					// TryParse writes straight into the field and sets it to false when the text
					// is not true or false, e.g. ignoreads=yes gives false.
					bool.TryParse(Request["ignoreads"].ToLower(), out _ignoreAds);
				}

				//parse output format
				if (!string.IsNullOrEmpty(Request["output"]))
				{
					if (Enum.IsDefined(typeof(outputType), Request["output"].ToLower()))
					{
						_output = (outputType)Enum.Parse(typeof(outputType), Request["output"].ToLower());
					}
				}
				//parse call from
				if (!string.IsNullOrEmpty(Request["callfrom"]))
				{
					if (Enum.IsDefined(typeof(callFrom), Request["callfrom"].ToLower()))
					{
						_callFrom = (callFrom)Enum.Parse(typeof(callFrom), Request["callfrom"].ToLower());

					}
				}
				//parse story
				if (!string.IsNullOrEmpty(Request["story"]))
				{
					// Unlike the other settings, an unrecognised story value is not ignored but
					// falls to the else branch and becomes full.
					if (Enum.IsDefined(typeof(storyType), Request["story"].ToLower()))
					{
						_story = (storyType)Enum.Parse(typeof(storyType), Request["story"].ToLower());

					}
					else
						_story = (storyType)Enum.Parse(typeof(storyType), "full");
				}
				if (!string.IsNullOrEmpty(Request["websiteid"]))
				{
				// When websiteid is absent, websiteID keeps its default of 0.
				websiteID =Request["websiteid"].ToInt(0);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}

		}

		/// <summary>
		/// Registers the XSLT parameters, then either takes the detail path or, for schedule_feed,
		/// builds the JSON feed; other types build nothing here.
		/// </summary>
		private void getData(rssType type, sortType sort, string filter, int websiteId)
		{
			//setup a results webservice args object
			_xmlArgs.AddParam("filter", string.Empty, filter ?? string.Empty);
			// A sort of none is sent as an empty string, any other as its enum name, e.g.
			// sort=title passes title.
			_xmlArgs.AddParam("sort", string.Empty, sort == sortType.none ? string.Empty : sort.ToString());
			// Added as a bool, so the stylesheet receives an XPath boolean rather than text.
			_xmlArgs.AddParam("ignoreads", string.Empty, _ignoreAds);
			_xmlArgs.AddParam("callfrom", string.Empty, _callFrom.ToString());
			_xmlArgs.AddParam("story", string.Empty, _story.ToString());
			//if its a detail, take different path
			if (_detailID != null)
			{
				getDetailData(type, filter);
			}
			else
			{
				// Only schedule_feed has work here, and its result is what json_new output writes;
				// every other type falls to default and leaves _jsonDoc null.
				switch (type)
				{
					case rssType.schedule_feed:
						_jsonDoc = getScheduleFeed();
						break;
					default:
						break;
				}
			}
		}

		private void getDetailData(rssType type, string filter)
		{
			// Each case, including default, exits without loading data, so a detail request leaves
			// both _jsonDoc and _xDoc untouched.
			switch (type)
			{
				case rssType.events:
					break;
				case rssType.news:
					break;
				case rssType.schedule:
					break;
				case rssType.video:
					break;
				case rssType.shows:
					break;
				case rssType.schedule_feed:
					break;
				default:
					break;
			}
		}


		private string getScheduleFeed()
		{
			// Resetting _jsonDoc to empty makes the following check pass, so the schedule is
			// rebuilt on each call.
			_jsonDoc = "";

			if (_jsonDoc == null || _jsonDoc == "")
			{
				// The same dow goes to both the constructor and executedayschedule; the returned
				// entries feed build_schedule_json.
				build_schedule b = new build_schedule(dow, websiteID);
				schedule sch = b.executedayschedule(dow);
				_jsonDoc = build_schedule_json(sch, websiteID);
			}
			return _jsonDoc;

		}

		/// <summary>
		/// Turns the day's entries into a JSON array of ScheduleWeekdays, keeping entries dated
		/// today or later that carry a positive SeriesID.
		/// </summary>
		private string build_schedule_json(schedule schedule, int websiteID)
		{
			var cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
			var textInfo = cultureInfo.TextInfo;
			schedule sch = schedule;
			List<ScheduleWeekdays> schedulewithoutdup = new List<ScheduleWeekdays> { };
			Show show = new Show();
			ShowsController showsController = new ShowsController();
			foreach (Schedule cur_schedule in sch.entries)
			{
				var sch1 = schedule.entries.Where(e => e.SeriesTitle == cur_schedule.SeriesTitle && e.EpisodeTitle == cur_schedule.EpisodeTitle).ToList();
				try
				{
					// Only the date part is compared, so an earlier slot today still passes while
					// anything from yesterday is dropped.
					if (cur_schedule.airdatestarttime.Date < DateTime.Now.Date)
					{
						continue;
					}

					string schsh = System.Text.RegularExpressions.Regex.Unescape(cur_schedule.SeriesTitle.ToUpperInvariant());
					// Title lookups run in the order schedule title, show title, sort-by title,
					// each only if the previous found nothing. A positive SeriesID then replaces
					// whatever they found, and a missing or non-positive one skips the entry.
					show = showsController.GetShowByScheduleTitle(websiteID, cur_schedule.ScheduleTitle);

					if (show == null)
						show = showsController.GetShowByShowTitle(websiteID, cur_schedule.ScheduleTitle);
					if (show == null)
						show = showsController.GetShowByShowSortyByTitle(websiteID, cur_schedule.ScheduleTitle);
					if (cur_schedule.SeriesID != null && cur_schedule.SeriesID.ToInt(0) > 0)
						show = showsController.GetShowByID(websiteID, cur_schedule.SeriesID.ToInt(0));
					else
						continue;

					ScheduleWeekdays js = new ScheduleWeekdays();
					// When the ID lookup returns null, the entry is still kept with only the
					// schedule fields filled.
					if (show != null)
					{
						// HTML-encoding turns a title like Cats & Dogs into Cats &amp; Dogs before
						// it reaches the JSON.
						js.ScheduleTitle = System.Web.HttpUtility.HtmlEncode(show.ScheduleTitle);
						js.showID = show.ID;
						js.LinkUrl = show.LinkUrl;
						js.ListingHeroImageUrl = show.ListingImageUrl.Trim();
						js.FriendlyUrl = show.FriendlyUrl;
						js.ScheduleTitle = System.Web.HttpUtility.HtmlEncode(show.ScheduleTitle);
					}
					string dayOfWeek = "";
					// The checks run in sequence and later matches overwrite earlier ones, so a
					// src containing both MON and SUN ends as SUNDAYS; a src with none of the
					// abbreviations leaves DOW empty.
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

					// src is rebuilt as the culture's abbreviated day name of the start time, a
					// space, then rdate, e.g. Tue followed by rdate.
					string _dow = cur_schedule.airdatestarttime.ToString("ddd");
					string at_ttime = cur_schedule.rtime;
					string rdate = cur_schedule.rdate;
					string attime = cur_schedule.rtime;

					js.src = _dow + " " + cur_schedule.rdate;
					js.rtime = attime;
					js.rdate = cur_schedule.rdate;
					js.SeriesTitle = cur_schedule.SeriesTitle;
					js.EpisodeTitle = cur_schedule.EpisodeTitle;
					js.EpisodeDescription = cur_schedule.EpisodeDescription;
					// Only the text true, in any case, gives YES; False, empty or other text gives
					// NO, and a null value throws and drops the entry.
					js.IsNewEpisode = cur_schedule.IsNewEpisode.ToLowerInvariant() == "true" ? "YES" : "NO";
					js.DOW = dayOfWeek;
					string tampmtype = attime;
					// tt gives the culture's AM/PM designator, which is empty in cultures without
					// one.
					string amPmType = cur_schedule.airdatestarttime.ToString("tt");
					string tamPmTime = attime;
					string airMinutes = cur_schedule.airdatestarttime.ToString("mm");
					// Both branches append the designator to rtime, e.g. rtime 8:00 with a 20:00
					// start gives 8:00PM.
					js.AirTime = (airMinutes == "00") ? tamPmTime + amPmType : tampmtype + amPmType;
					js.airdatestarttime = cur_schedule.airdatestarttime;
					// List.Contains uses ScheduleWeekdays equality, so only entries that this
					// equality treats as equal are skipped as duplicates.
					if (schedulewithoutdup.Contains(js))
					{
						continue;
					}
					schedulewithoutdup.Add(js);
				}
				catch (Exception ex)
				{
					// Any failure, such as a null title or image URL, drops just that entry and
					// the loop continues.
					var strack = ex.StackTrace;
				}
			}
			string schedule_list = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(schedulewithoutdup.ToList());
			string schedule_res = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(schedulewithoutdup);
			return schedule_res;

		}

		/// <summary>
		/// Runs the stored procedure for showTitle and returns its result set as XML; an empty
		/// title or a null connection gives an empty XmlDocument.
		/// </summary>
		private XmlDocument GetEpsiodeData(string showTitle)
		{
			XmlDocument xmlDoc = new XmlDocument();
			if (!string.IsNullOrEmpty(showTitle))
			{
				using (SqlConnection conn = GetSQLConnection())
				{
					if (conn != null)
					{
						SqlCommand command = new SqlCommand("GetWeeklyEpsiodeScheduleByShowTitle", conn);
						command.CommandType = CommandType.StoredProcedure;
						// The size of 500 limits the value sent for @ShowTitle.
						SqlParameter source = new SqlParameter("@ShowTitle", SqlDbType.VarChar, 500);
						source.Value = showTitle;
						command.Parameters.Add(source);
						conn.Open();
						SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
						// The DataSet name Episodes becomes the root element of the XML from
						// GetXml.
						DataSet ds = new DataSet("Episodes");
						dataAdapter.Fill(ds);
						xmlDoc.LoadXml(ds.GetXml());
						conn.Close();
						conn.Dispose();

					}
				}
			}

			return xmlDoc;
		}

		private SqlConnection GetSQLConnection()
		{
			// Returns an unopened connection that the caller opens and disposes, or null if
			// reading the setting throws.
			SqlConnection sqlconnection = new SqlConnection();
			try
			{
				sqlconnection.ConnectionString = ConfigurationManager.AppSettings.Get("DBConn_BelviTro2");
			}
			catch
			{
				return null;
			}
			return sqlconnection;
		}

		/// <summary>
		/// URL-encodes the last path segment of links in three document shapes, then writes the
		/// transformed document to the response.
		/// </summary>
		private void writeXML(XmlDocument xDoc, string transformTemplate, bool ignoreAds)
		{
			int lastPos = 0;
			string partialPath = string.Empty;

			//Urlencode Quicklinks (NEW)
			XmlNodeList items = xDoc.SelectNodes("Collection/Content/QuickLink");
			foreach (XmlNode item in items)
			{
				// Everything up to the last slash is kept and only the final segment is encoded,
				// e.g. /shows/My Show becomes /shows/My+Show; text without a slash gives lastPos
				// -1 and is encoded whole.
				lastPos = item.InnerText.LastIndexOf('/');
				partialPath = item.InnerText.Substring(0, lastPos + 1);
				item.InnerText = item.InnerText.Replace(item.InnerText, partialPath + HttpUtility.UrlEncode(item.InnerText.Substring(lastPos + 1)));
			}

			//Urlencode Video/Schedule/Show hrefs
			items = xDoc.SelectNodes("belvitro/shows/show");
			foreach (XmlNode item in items)
			{
				// Each matched show element must have an href attribute; otherwise
				// Attributes["href"] is null and the access throws.
				lastPos = item.Attributes["href"].Value.LastIndexOf('/');
				partialPath = item.Attributes["href"].Value.Substring(0, lastPos + 1);
				item.Attributes["href"].Value = partialPath + HttpUtility.UrlEncode(item.Attributes["href"].Value.Substring(lastPos + 1));
			}

			items = xDoc.SelectNodes("belvitro/day/show");
			foreach (XmlNode item in items)
			{
				lastPos = item.Attributes["href"].Value.LastIndexOf('/');
				partialPath = item.Attributes["href"].Value.Substring(0, lastPos + 1);
				item.Attributes["href"].Value = partialPath + HttpUtility.UrlEncode(item.Attributes["href"].Value.Substring(lastPos + 1));
			}

			//Urlencode Quicklinks (BLOG)
			items = xDoc.SelectNodes("svcNewsfeed/getNetworkData/result/items/item/contents/item/linkPath");
			foreach (XmlNode item in items)
			{
				lastPos = item.InnerText.LastIndexOf('/');
				partialPath = item.InnerText.Substring(0, lastPos + 1);
				item.InnerText = item.InnerText.Replace(item.InnerText, partialPath + HttpUtility.UrlEncode(item.InnerText.Substring(lastPos + 1)));
			}

			Response.Write(transform(xDoc, transformTemplate, _xmlArgs));
		}

		private string transform(XmlDocument xmlDoc, string DisplayXslt, System.Xml.Xsl.XsltArgumentList xmlArgs)
		{
			System.Xml.Xsl.XslCompiledTransform xlTransform = new System.Xml.Xsl.XslCompiledTransform();
			// The constructor arguments turn off the XSLT document() function and allow embedded
			// script blocks.
			System.Xml.Xsl.XsltSettings settings = new System.Xml.Xsl.XsltSettings(false, true);
			settings.EnableScript = true;

			System.IO.StringWriter writerResults = new System.IO.StringWriter();

			// DisplayXslt is an application-relative path mapped to disk; XmlUrlResolver resolves
			// the stylesheet's includes and imports.
			xlTransform.Load(Server.MapPath(DisplayXslt), settings, new System.Xml.XmlUrlResolver());
			xlTransform.Transform(xmlDoc, xmlArgs, writerResults);

			return writerResults.ToString();
		}

	}
}
