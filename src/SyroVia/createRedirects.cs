/*
 * Creates redirect rows that send legacy show URLs, keyed by a story's orig_id, to the site's
 * friendly show URLs. Page_Load selects show stories that have no "/show.aspx?show-id" redirect
 * yet. For each one it sets the shared fields oldurl, template, newurl, friendlyurl and the IDs,
 * then calls InsertRedirect, which passes them to the insert_redirect stored procedure. Besides
 * the main and about pages, a show gets video, episode-guide, photo and host redirects only when
 * it has related items of that kind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using Elsavel;
using Elsavel.Data;
using SyroVia.Web;
using System.Configuration;

namespace SyroVia
{
	public class createRedirects : System.Web.UI.Page
	{
		/// <summary>
		/// Page_Load fills these before each InsertRedirect call, which reads them; any value not
		/// reassigned carries over from the previous call.
		/// </summary>
		protected string oldurl, newtemplate, newurl, tablename, title, headline, filename, template, friendlyurl;
		public int newcompassid, websiteID, newcategory;
		public int active = 1, category;
		public string baseUrl, oldcategory;
		public int orig_id;

		protected void Page_Load(object sender, EventArgs e)
		{
			orig_id = 0;
			websiteID = ObjectExtensions.ToInt(System.Configuration.ConfigurationManager.AppSettings["WebsiteId"], 0);
			Database db = new Database(); Website website = DataTableExtensionsWebsite.ToWebsite(db.Get(websiteID));
			baseUrl = "http://" + website.url;

			if (websiteID == 1262)
				tablename = "torriria_searchable_content_import";

			// Selects category 306 stories tied to site 1263 with a positive orig_id, skipping any
			// that already have a "/show.aspx?show-id" redirect for 1263. The 1263 here is fixed
			// and does not follow websiteID.
			string q = @"select * from stories s
--inner join redirects_for_torriria rw on rw.newcompassid=s.id
where s.category=306 and s.intdata2=1263 and (s.orig_id > 0 and s.orig_id is not null)
and s.id not in (select newcompassid from redirects_for_torriria where websiteid=1263
and oldurl like '/show.aspx?show-id%')
order by s.orig_id";
			DataTable dt = db.Query(q).GetTable();
			Helper h = new Helper();
			ShowsController sc = new ShowsController();
			VideoController vc = new VideoController();
			// This local shadows the friendlyurl field, so the field is assigned explicitly
			// wherever InsertRedirect needs the value.
			string friendlyurl = "";
			foreach (DataRow dr in dt.Rows)
			{
				orig_id = ObjectExtensions.ToInt(dr["orig_id"], 0);
				newcompassid = ObjectExtensions.ToInt(dr["id"], 0);
				// Set to "show" for every row, so the switch takes the show case each time.
				oldcategory = "show";
				title = dr["url"].ToString();
				newcategory = ObjectExtensions.ToInt(dr["category"], 0);
                switch (oldcategory.ToString().ToLowerInvariant())
                {
                    case "show":
						Show show = DataTableExtensionsShow.ToShow( db.Query(StringExtensions.Plug("select * from stories where id={0}", newcompassid)).GetTable());
						// Rows whose story does not load as a show are skipped.
						if (show == null)
						{
							continue;
						}

						friendlyurl = h.CleanUpFriendlyURL(show.FriendlyUrl, show.Title);
						// With orig_id 42, friendly URL "my-show" and id 900, this maps
						// "/show.aspx?show-id=42" to "/show/my-show/900".
						template = "show"; oldurl = StringExtensions.Plug("/show.aspx?show-id={0}", orig_id); newurl = StringExtensions.Plug("/show/{0}/{1}", new object[] { friendlyurl, newcompassid });
						this.friendlyurl = friendlyurl;
						InsertRedirect();

						template = "showabout"; oldurl = StringExtensions.Plug("/showabout.aspx?show-id={0}", orig_id); newurl = StringExtensions.Plug("/show/{0}/about/{1}", new object[] { friendlyurl, newcompassid });
						InsertRedirect();


						// The counts of related videos, episodes, photos and hosts decide which
						// extra redirects the show gets.
						List<Video> videos = VideoPremiumDataExtensions.ToVideosPremiumFilter(db.GetRelated(Video.Category, show.ID, 6));
						List<Episode> episodes = DataTableExtensionsEpisode.ToEpisodes(db.GetRelated(Episode.Category, show.ID, 7));
						List<Photo> gallery = DataTableExtensionsPhoto.ToPhotos(db.GetRelated(Gallery.Category, show.ID, 5));
						List<Personality_Host> pers = DataTableExtensionsPersonality_Host.ToPersonality_Hosts(db.GetRelated(Personality_Host.Category, show.ID, 3));

						if (videos.Count > 0)
						{
							template = "showvideolisting"; oldurl = StringExtensions.Plug("/showvideos.aspx?show-id={0}", orig_id);
							newurl = StringExtensions.Plug("/show/{0}/videos/{1}", friendlyurl, newcompassid);
							InsertRedirect();
						}

						if (episodes.Count > 0)
						{
							// The episode guide redirects to the show page, so it uses the show template.
							template = "show"; oldurl = StringExtensions.Plug("/shows/{0}/episode-guide", orig_id); newurl = StringExtensions.Plug("/show/{0}/{1}", friendlyurl, newcompassid);
							InsertRedirect();
						}

						if (gallery.Count > 0)
						{
							template = "showphotos"; oldurl = StringExtensions.Plug("/showphotos.aspx?show-id={0}", orig_id); newurl = StringExtensions.Plug("/show/{0}/photos/{1}", friendlyurl, newcompassid);
							InsertRedirect();
						}

						if (pers.Count > 0)
						{
							template = "showhostlisting";  oldurl = StringExtensions.Plug("/showhosts.aspx?show-id={0}", orig_id); newurl = StringExtensions.Plug("/show/{0}/hosts/{1}", friendlyurl, newcompassid);
							InsertRedirect();
						}
                        break;
                    case "video":
						// Looks up the video by its orig_id within this website through a stored
						// procedure, then adds one redirect per show the video is related to.
						Video video = DataTableExtensionsVideo.ToVideo(db.Sproc("get_by_orig_id_by_website").Parameter("@orig_id", orig_id).Parameter("@websiteid", websiteID).GetTable());
						List<Show> shows = DataTableExtensionsShow.ToShows(db.GetReverseRelated(Show.Category, Video.Category, video.id));
						if (shows != null && shows.Count > 0)
						{
							foreach (Show ep in shows)
							{
								friendlyurl = h.CleanUpFriendlyURL(ep.FriendlyUrl, ep.Title);
								template = "showvideodetail.aspx"; newurl = StringExtensions.Plug("/show/{0}/videos/{1}/{2}", friendlyurl, ep.ID, newcompassid); this.friendlyurl = friendlyurl;
								InsertRedirect();
							}
						}

                        break;
                    default:
                        break;
                }
			}
		}

		protected int InsertRedirect()
		{
			Database db = new Database();
			int result = 0;
			string q = StringExtensions.Plug(@"select count(*) from redirects_for_torriria where oldurl='{0}' and newtemplate='{1}' and newcompassid={2} and newcompasscategory={3} and orig_id={4} and newurl='{5}' and websiteid={6} and friendlyurl='{7}'",
				SqlText(oldurl), SqlText(template), newcompassid, newcategory, orig_id, SqlText(newurl), websiteID, SqlText(friendlyurl));

			DataTable dt = db.Query(q).GetTable();
			int count = ObjectExtensions.ToInt(dt.Rows[0][0], 0);
			count = 0;

			if (count == 0)
			{
                // An empty new URL inserts nothing and returns 0.
                if (newurl == "") return 0;

				// Returns the first cell of the procedure's first result row as an int, with 0 as
				// the fallback passed to ToInt.
				result = ObjectExtensions.ToInt(db.Sproc("insert_redirect")
                    .Parameter("@active", 1)
					.Parameter("@oldurl", oldurl)
					.Parameter("@newtemplate", template).Parameter("@newcompassid", newcompassid)
					.Parameter("@newcompasscategory", newcategory).Parameter("@orig_id", orig_id)
					.Parameter("@newurl", newurl == "" ? "/" : newurl).Parameter("@websiteid", websiteID)
					.Parameter("@friendlyurl", friendlyurl)
				.GetTable().Rows[0][0], 0);
			}
			return result;
		}

		/// <summary>
		/// Doubles apostrophes for use inside a quoted SQL literal; null stays null.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}

}
