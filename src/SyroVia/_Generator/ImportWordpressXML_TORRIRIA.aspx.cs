/*
 * Runs a content import each time the page loads. Rows from a staging table of exported blog posts
 * become article stories through stored procedures, and the imported stories are then rewritten
 * and linked to photos. After the article pass, the page rewrites legacy video links in story
 * bodies to new video story ids and prefixes relative image paths with the content host. It then
 * copies each story's legacy photo row into a new photo story, tied back to the story through
 * RelatedContent. The later passes select stories by a fixed owner string, not by ids carried over
 * from the article pass. Writes go either through the Database helper or through SqlConnection
 * commands whose positional parameters are built by AddParameters.
 */
namespace SyroVia._Generator
{
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Xml;

    using Elsavel;
    using Elsavel.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System;
    using System.Linq;

    /// <summary>
    /// Page whose load event performs the whole import. Page_Load does not check for a postback, so
    /// every request to the page repeats the full run.
    /// </summary>
    public class ImportWordpressXML_TORRIRIA : System.Web.UI.Page
    {

        protected HtmlForm form1;
        protected DropDownList WebsiteID;
        protected DropDownList ImportFile;
        /// <summary>
        /// Runs the import in a fixed order: article inserts, two video link passes, the image path
        /// pass, then photo creation and linking. The article pass has its own catch. The remaining
        /// passes share one catch, so an error in any of them skips every pass after it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write("Reading with XmlReader");
            Database db = new Database(null, null);
            string sql;
            // Two connections are used. ConnectionString is the target database, where every
            // insert and update happens. torriria_prodDB is read only, to look up the legacy photo rows
            // by their old id.
            Database mycon = new Database(ConfigurationManager.AppSettings["ConnectionString"], null);
            Database oldcon = new Database(ConfigurationManager.AppSettings["torriria_prodDB"], null);
            string query = "";
            // Staging columns are renamed to the names Insert_Article reads, e.g. WordpressPostID
            // becomes orig_id and Content becomes Story. The media type and owner are fixed values
            // for every row, and a byline of 'admin' is blanked. DISTINCT drops rows that are
            // identical across all selected columns.
            query = @"
SELECT distinct[CMSName] as cms_name
      ,[CMSDescription] as cms_description
      ,[MetaDescription] as meta_description
      ,[LinkHeadline] as link_headline
      ,[DisplayNameHeadline] as display_name_headline
      ,[PageTitle] as meta_title
      ,[SubTitle] as sub_title
      ,[Friendly Url String] as friendly_url
      ,[Teaser]
      ,181986 as article_media_type
      ,[assignedarticlecontenttype] as assignedarticle_content_type
      ,[assignedarticlesubcontenttype] as assignedarticle_sub_content_type
      ,[Keywords]
      ,[WebsiteID]
	  ,'" + @"imported - jsmith - 12/4/2018 - torriria" + @"' as [owner]
      ,[Website]
      ,[Byline]=(CASE
WHEN[Byline] = 'admin' then ''
	  ELSE[Byline]
      END
	  )
      ,[Category]
      ,[ParentWebsite] as parent_website
      ,[ParentWebsiteURL] as parent_website_url
      ,[TemplateFilename] as template_filename
      ,[Content] as Story
      ,[CreateDate]
      ,[DisplayPostedDate] as display_posted_date
      ,[PostedDatetoDisplay] as posted_date_
      ,[locked]
      ,[lockedby]
      ,[ModifyDate]
      ,[StartPublishDate]
      ,[CanonicalURL]
      ,[WordpressPostID] as  orig_id
        FROM[elrenor_magazine_test].[dbo].[import-wordpress_torriria]

        order by cmsname";

            System.Data.DataTable articles = mycon.Query(query).GetTable();
            try
            {
                // An empty staging table skips straight to the video passes.
                if (articles.Rows.Count > 0)
                {
                    int index = 0;
                    int lastid = 0;
                    foreach (System.Data.DataRow article in articles.Rows)
                    {
                        index++;
                        var parentid = 0;
                        // Only the row where orig_id changes from the previous row goes through
                        // insert_article_torriria. Any following row with the same orig_id goes through
                        // insert_article_temp instead. lastid starts at 0, so a first row whose
                        // orig_id is 0 or unreadable is sent to the temp procedure. This only
                        // groups repeats that sit next to each other in the cmsname ordering.
                        if (lastid != article["orig_id"].ToInt(0))
                        {
                            // The procedure's key comes back as the first cell of its result
                            // table, or 0 if Insert_Article caught an error.
                            parentid = Insert_Article(article, "insert_article_torriria");
                        }
 else
                        {
                            parentid = Insert_Article(article, "insert_article_temp");
                        }
                        // Stored after the insert so the next row is compared with this one, using
                        // the same ToInt(0) conversion as the test above.
                        lastid = article["orig_id"].ToInt(0);
                    }

                }
            }
            catch (Exception ex)
            {
                // A failure here ends the article loop without writing to the response, so the
                // video, image and photo passes below still run over whatever rows were inserted.
                var msg = ex.StackTrace;
            }

            // videos
            try
            {
                // First video pass: imported stories with category 302 and intdata2 181647 whose
                // body contains the legacy video iframe marker. The inner joins keep only stories
                // whose intdata8, intdata9 and intdata2 each point at an existing stories row.
                query = @"select s.id, s.linkline, s.story, s.intdata2 
 from stories s
 inner join stories c on c.id=s.intdata8
 inner join stories sc on sc.id=s.intdata9
 inner join stories w on s.intdata2=w.id
 where s.category = 302 
 and s.owner='imported - jsmith - 12/4/2018 - torriria' and s.story like '%video_iframe.aspx?vid=%' and s.intdata2=181647
 order by s.id";

                
                string photoSql = "";
                System.Data.DataTable articlestoRelate = mycon.Query(query).GetTable();
                if (articlestoRelate.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow story in articlestoRelate.Rows)
                    {
                        var storyid = story["id"].ToInt(0);

                        var origstory = story["story"].ToString();

                        var orig_network_id = story["intdata2"].ToInt(0);

                        var vid = 0;
                        // A Database on the target connection string, created afresh for each
                        // story, serves the per-link video lookups below.
                        Database dbnew = new Database(ConfigurationManager.AppSettings["ConnectionString"], null);

                        // Newlines are stripped only from this in-memory copy, which is used to
                        // find links. The update below runs SQL REPLACE against the stored body,
                        // so a link is rewritten only where its stored text has no line break
                        // inside it.
                        origstory = origstory.Replace("\n", "");

                        // Each position returned here is treated as the start of one candidate
                        // link.
                        List<int> indexes = origstory.AllIndexesOf("video_iframe.aspx?vid=");
                        // The base only makes the relative link parseable as a Uri. The host is
                        // dropped again when PathAndQuery is taken for the update.
                        string baseURL = "http://www.video-site.example/";
                        string newlink = "";
                        // Each entry is a two-item list of old link and new link. Updates are
                        // applied only after every link in the story has been scanned.
                        List<List<string>> updates = new List<List<string>>();
                        foreach (var i in indexes)
                        {
                            // The link runs from the marker to the first double or single quote
                            // after it, e.g. video_iframe.aspx?vid=55" gives
                            // video_iframe.aspx?vid=55. With no closing quote the link becomes
                            // empty and is skipped.
                            string link = origstory.Substring(i, origstory.Length - i);
                            int end = link.IndexOfAny(new[] { '"', '\'' });
                            link = end >= 0 ? link.Substring(0, end) : "";
                            if (link.Length == 0)
                                continue;
                            if (link.Length > 0)
                            {
                                string oldlink = baseURL + link;
                                var uri = new Uri(oldlink);
                                // The vid query parameter is the legacy video id used to find the
                                // replacement video story.
                                vid = System.Web.HttpUtility.ParseQueryString(uri.Query).Get("vid").ToInt(0);
                                // The replacement is the Stories row whose orig_id holds the
                                // legacy id and whose intdata2 is 1262. When ToVideo yields null,
                                // nothing is queued for this link.
                                var video = dbnew.Query("SELECT * FROM Stories WHERE orig_id = {0} and intdata2 = {1}".Plug(vid, 1262)).GetTable().ToVideo();
                                if (video != null)
                                {
                                    // Every occurrence of the id's digits in the full link is
                                    // replaced, e.g. base plus video_iframe.aspx?vid=55 with new
                                    // id 901 becomes base plus video_iframe.aspx?vid=901.
                                    newlink = oldlink.Replace(vid.ToString(), video.id.ToString());
                                    List<string> update = new List<string>();
                                    update.Add(oldlink);
                                    update.Add(newlink);
                                    updates.Add(update);
                                }

                            }
                        }

                        foreach (List<string> update in updates)
                        {
                            string sold = update[0].ToString();
                            Uri uriold = new Uri(sold);

                            string snew = update[1].ToString();
                            Uri urinew = new Uri(snew);
                            // Only path and query are swapped, e.g. /video_iframe.aspx?vid=55 for
                            // /video_iframe.aspx?vid=901. The stored body therefore needs a slash
                            // right before the marker to match. One statement runs per queued
                            // pair.
                            var result = ExecuteWithParameters("update stories set story=replace(cast(story as varchar(max)),@p0,@p1) where id=@p2", uriold.PathAndQuery, urinew.PathAndQuery, storyid);
                            // A count below 1 means no row with that id was changed. The message
                            // is only kept in a local.
                            if (result < 1)
                            {
                                var msg = "didn't update " + storyid;
                            }
                        }

                        
                    }
                }
                // Second video pass. It matches the first except that it selects stories with
                // intdata2 1000, and its rewrite steps follow the same rules as above.
                query = @"select s.id, s.linkline, s.story, s.intdata2 
     from stories s
     inner join stories c on c.id=s.intdata8
     inner join stories sc on sc.id=s.intdata9
     inner join stories w on s.intdata2=w.id
     where s.category = 302 
     and s.owner='imported - jsmith - 12/4/2018 - torriria'  and s.story like '%video_iframe.aspx?vid=%' and s.intdata2=1000
     order by s.id";


                System.Data.DataTable articlestoRelate2 = mycon.Query(query).GetTable();
                if (articlestoRelate2.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow story in articlestoRelate2.Rows)
                    {
                        var storyid = story["id"].ToInt(0);

                        var origstory = story["story"].ToString();

                        var orig_network_id = story["intdata2"].ToInt(0);

                        var vid = 0;
                        Database dbnew = new Database(ConfigurationManager.AppSettings["ConnectionString"], null);

                        origstory = origstory.Replace("\n", "");

                        List<int> indexes = origstory.AllIndexesOf("video_iframe.aspx?vid=");
                        string baseURL = "http://www.video-site.example/";
                        string newlink = "";
                        List<List<string>> updates = new List<List<string>>();
                        foreach (var i in indexes)
                        {
                            string link = origstory.Substring(i, origstory.Length - i);
                            int end = link.IndexOfAny(new[] { '"', '\'' });
                            link = end >= 0 ? link.Substring(0, end) : "";
                            if (link.Length == 0)
                                continue;
                            if (link.Length > 0)
                            {
                                string oldlink = baseURL + link;
                                var uri = new Uri(oldlink);
                                vid = System.Web.HttpUtility.ParseQueryString(uri.Query).Get("vid").ToInt(0);
                                // As in the first pass, the replacement is looked up with intdata2
                                // 1262, whatever intdata2 filter this pass selected stories by.
                                var video = dbnew.Query("SELECT * FROM Stories WHERE orig_id = {0} and intdata2 = {1}".Plug(vid, 1262)).GetTable().ToVideo();
                                if (video != null)
                                {
                                    newlink = oldlink.Replace(vid.ToString(), video.id.ToString());
                                    List<string> update = new List<string>();
                                    update.Add(oldlink);
                                    update.Add(newlink);
                                    updates.Add(update);
                                }

                            }
                        }

                        foreach (List<string> update in updates)
                        {
                            string sold = update[0].ToString();
                            Uri uriold = new Uri(sold);

                            string snew = update[1].ToString();
                            Uri urinew = new Uri(snew);
                            // Same path-and-query swap as the first pass, one update per queued
                            // pair for this story.
                            var result = ExecuteWithParameters("update stories set story=replace(cast(story as varchar(max)),@p0,@p1) where id=@p2", uriold.PathAndQuery, urinew.PathAndQuery, storyid);
                            if (result < 1)
                            {
                                var msg = "didn't update " + storyid;
                            }
                        }


                    }
                }




                // Image pass: every imported category-302 story whose body contains an img tag,
                // with the same joins as the video passes. Each body is rewritten in memory and
                // saved in full.
                query = @"select s.id, s.linkline, s.story, s.intdata2
                            from stories s
                            inner join stories c on c.id=s.intdata8
                            inner join stories sc on sc.id=s.intdata9
                            inner join stories w on s.intdata2=w.id
                            where s.category = 302 
                            and s.owner='imported - jsmith - 12/4/2018 - torriria'  and s.story like '%img %'
                            order by id";


                articlestoRelate = mycon.Query(query).GetTable();
                if (articlestoRelate.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow story in articlestoRelate.Rows)
                    {
                        var storyid = story["id"].ToInt(0);

                        var origstory = story["story"].ToString();

                        var orig_network_id = story["intdata2"].ToInt(0);

                        var vid = 0;

                        // Only CRLF pairs are removed. This cleaned copy is the text written back,
                        // so the saved story loses those line breaks.
                        origstory = origstory.Replace("\r\n", "");

                        List<int> indexes = origstory.AllIndexesOf("<img");
                        // Prepended directly to the path, so /content/a.jpg yields this prefix
                        // followed by /content/a.jpg with no slash added between them.
                        string baseURL = "//content.media-cdn.example/channel";
                        string newlink = "";
                        List<List<string>> updates = new List<List<string>>();
                        // Tags are walked from last to first. Each insertion only lengthens the
                        // text after its own position, so the earlier positions in indexes still
                        // point at their tags.
                        for (int p = indexes.Count - 1; p >= 0; p--)
                        {
                            
                            var i=indexes[p];
                        
                            string link = origstory.Substring(i, origstory.Length - i);
                            // Skips 'src=' plus one more character, the opening quote. The
                            // resulting text runs to the end of the story, e.g.
                            // src="/content/a.jpg" ... gives /content/a.jpg" ... through the last
                            // character.
                            link = link.Substring(link.IndexOf("src=")+5);

                            if (link.Length > 0)
                            {
                                // Paths already on the content host, and absolute URLs on any
                                // other host, are skipped, so the host prefix is never added to those.
                                if (!link.StartsWith("//content.media-cdn.example") && !link.StartsWith("//") && !link.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !link.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                                {
                                    var oldimg = link;
                                    newlink = baseURL + oldimg;
                                    // Replacing that tail with the prefix plus the tail inserts
                                    // the prefix right before the path. The rest of the story
                                    // after it is kept.
                                    origstory = origstory.Replace(oldimg, "" + newlink + "");

                                }
                            }
                        }
                        // The whole body is written back even when no tag changed. A result of 0
                        // means no row matched the id.
                        var result = ExecuteWithParameters("update stories set story=@p0 where id=@p1", origstory, storyid);
                        if (result == 0)
                        {
                            var msg = "failed to update story for " + storyid;
                        }

                    }

                    
                }
                //photos
                photoSql = "select * from stories where owner = 'imported - jsmith - 12/4/2018 - torriria'";
                // Photo pass: every story carrying the import owner string, with no category
                // filter, is checked against the legacy database for a photo row.
                articlestoRelate = mycon.Query(photoSql).GetTable();
                if (articlestoRelate.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow story in articlestoRelate.Rows)
                    {
                        var storyid = story["id"].ToInt(0);

                        var origstory = story["story"].ToString();

                        var orig_network_id = story["intdata2"].ToInt(0);

                        //orig_id is the original id of the photo from the old version of the site
                        var orig_id = story["orig_id"].ToInt(0);

                        // The legacy row is fetched by primary key through the legacy connection.
                        // A story whose orig_id has no match there gets no photo.
                        var query2 = "select * from stories where id=" + orig_id + "";
                        System.Data.DataTable photo = oldcon.Query(query2).GetTable();
                        if (photo.Rows.Count > 0)
                        {
                           var row=photo.Rows[0];
                            // insertphoto2 returns the new photo story id, or 0 in two cases: a
                            // photo for this legacy id is already related to a category-302 story
                            // on the same intdata2, or the insert created nothing. Only a positive
                            // id is linked.
                            var photoid = insertphoto2(story, row);
                            if (photoid > 0)
                            {
                                
                                // One RelatedContent row links the story (contentid) to the photo
                                // (relatedid) at sequence 1, typed by Photo.Category and
                                // Photo.ObjectSubType.Article. The values are placed into the SQL
                                // text by Plug.
                                sql = "insert into [RelatedContent] select {0} as contenttype, {1} as subcontenttype, {2} as contentid, {3} as relatedid, {4} as sequence, getdate() as datetime".Plug(Photo.Category, Photo.ObjectSubType.Article, story["id"].ToInt(0), photoid, 1);
                                var results = db.Execute(sql);

                            }

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in the video, image or photo passes stops the remaining work and
                // writes the HTML-encoded exception to the page.
                Response.Write(Server.HtmlEncode(ex.ToString()));
            }
            Response.Write("Reading with XmlReader");
        }
        /// <summary>
        /// Builds one photo story from a photo staging row and returns its id, found afterwards by
        /// its generated link line.
        /// </summary>
        protected int insertphoto(DataRow row)
        {
            Database db = new Database(null, null);
            var id = 0;

            string photourl1 = row["listthumb"].ToString(); ;
            string photourl = row["fullpath"].ToString();

            // Relative paths under /content/articles/ gain the content host prefix. Any other
            // value, including an absolute URL, is left as is.
            if (photourl1.StartsWith("/content/articles/"))
            {
                photourl1 = "//content.media-cdn.example/channel" + photourl1;
            }
            if (photourl.StartsWith("/content/articles/"))
            {
                photourl = "//content.media-cdn.example/channel" + photourl;
            }
            //insert story
            string sql = @"insert into stories 
select 
       200 as [Category]
      ,'' as [Filename]
      ,'TORRIRIA - ' + @p0 as [LinkLine]
      ,'' as [Headline]
      ,'' as [Byline]
      , @p1 as [ColumnistPhoto]
      , @p2 as [PhotoUrl]
      , @p3 as [PhotoCaption]
      , null as [PhotoHeight]
      ,null as [PhotoWidth]
      ,null as [Largesubhead1]
      ,null as [LargeSubhead]
      , @p4 as [PhotoUrl1]
      , null as [SmallSubhead1]
      ,null as [SmallSubhead]
      ,@p5 as [PhotoCaption1]
      , null as [PhotoHeight1]
      ,null as [PhotoWidth1]
      , @p6 as [PhotoUrl2]
      , @p7 as [PhotoCaption2]
      , null as [PhotoHeight2]
      ,null as [PhotoWidth2]
      ,null as [PhotoUrl3]
      ,null as [PhotoCaption3]
      ,null as [PhotoHeight3]
      ,null as [PhotoWidth3]
      , @p8 as [Title]
      , '' as [SubTitle]
      , @p9 as [Keywords]
      , @p10 as [StringData1]
      , null as [Date1]
      ,null as [Date2]
      ,null as [Date3]
      ,null as [Date4]
      ,null as [Date5]
      ,null as [Date6]
      ,null as [Date7]
      ,null as [Date8]
      ,'' as [StringData2]
      ,null as [StringData3]
      ,null as [StringData4]
      ,null as [StringData5]
      ,null as [StringData6]
      ,null as [StringData7]
      ,null as [Author]
      ,null as [Owner]
      ,null as [Address1]
      ,null as [Address2]
      ,null as [City]
      ,null as [State]
      ,null as [Zipcode]
      ,null as [Country]
      ,null as [Phone]
      ,null as [URL]
      ,null as [intData1]
      ,null as [StringData8]
      ,null as [StringData9]
      ,null as [RealData1]
      ,null as [StringData10]
      ,null as [StringData11]
      ,null as [StringData12]
      ,null as [StringData13]
      ,null as [StringData14]
      ,null as [StringData15]
      ,null as [StringData16]
      ,null as [StringData17]
      , @p11  as [intData2]
      , null as [intData3]
      ,null as [intData4]
      ,null as [intdata5]
      ,null as [intdata6]
      ,null as [intData7]
      , 0 as [intData8]
      , null as [realData2]
      ,null as [intData9]
      ,'imported - jsmith - 12/4/2018 - torriria photo on article'  as [StringData18]
      ,null as [intData10]
      ,'' as [Story]
      ,null as [Sequence]
      ,null as [Association]
      ,getdate() as [CreateDate]
      ,getdate() as [ModifyDate]
      ,null as [expireDate]
      ,1 as [Active]
      ,1 as [Archived]
      ,0 as [Locked]
      ,'' as [LockedBY]
      ,null as [lastlockdate]
      ,getdate() as [StartPublishDate]
      ,'2055-01-01' [EndPublishDate]
      ,null as [realData3]
      ,null as [reaDaat4]
      ,null as [realData5]
      ,null as [realData6]
      ,null as [realData7]
      , @p12 as [orig_id]
  FROM [dbo].[import_wordpress_photo_oc] where wordpressparent=@p12";
            // Values are positional. @p0, @p8 and @p10 are the photo name; @p1 is the import
            // batch; @p2 is the thumbnail; @p4 and @p6 are the full path; @p3, @p5 and @p7 are the
            // caption; @p11 is the website id; @p12 is the parent post id. Single quotes in text
            // become double quotes.
            object[] values = new object[] { row["photoname"].ToString().Replace("'", "\""), row["importBatch"], photourl1, row["caption"].ToString().Replace("'", "\""), photourl, row["caption"].ToString().Replace("'", "\""), photourl, row["caption"].ToString().Replace("'", "\""), row["photoname"].ToString().Replace("'", "\""), row["keywords"].ToString().Replace("'", "\""), row["photoname"].ToString().Replace("'", "\""), row["websiteID"], row["WordpressParent"] };
            using (SqlConnection oConnection = new SqlConnection(ConfigurationManager.AppSettings["ConnectionString"]))
            using (SqlCommand oCommand = new SqlCommand(sql, oConnection))
            {
                AddParameters(oCommand, values);
                oConnection.Open();
                // The insert's scalar result is not read. The new row is found by the lookup
                // below.
                oCommand.ExecuteScalar();
                if (oConnection.State == ConnectionState.Open) oConnection.Close();
            }
            using (SqlConnection oConnection = new SqlConnection(ConfigurationManager.AppSettings["ConnectionString"]))
            using (SqlCommand oCommand = new SqlCommand("select ID from stories where linkline=@p0", oConnection))
            {
                // The lookup rebuilds the same 'TORRIRIA - ' plus cleaned name used as LinkLine in
                // the insert, so the two expressions must stay in step.
                AddParameters(oCommand, "TORRIRIA - " + row["photoname"].ToString().Replace("'", "\""));
                oConnection.Open();
                // ExecuteScalar returns the first matching ID. Names that repeat across runs can
                // match older rows.
                id = oCommand.ExecuteScalar().ToInt(0);
                if (oConnection.State == ConnectionState.Open) oConnection.Close();
            }
            return id;
        }
        /// <summary>
        /// Creates a photo story for one legacy photo row and returns its id, or 0 when a photo for
        /// that legacy id is already related on the same intdata2. row is the imported story and
        /// supplies the title, keywords and intdata2. oldrow is the legacy photo row and supplies
        /// the URLs and the id.
        /// </summary>
        protected int insertphoto2(DataRow row, DataRow oldrow)
        {
            Database db = new Database(null, null);
            var id = 0;

            string photourl = oldrow["photourl"].ToString(); ;
            string photourl1 = oldrow["photourl1"].ToString();
            string photourl2 = oldrow["photourl2"].ToString();
            string photourl3 = oldrow["photourl3"].ToString();


            // Legacy paths under /content/articles/ or /content/other/ gain the content host
            // prefix, e.g. /content/other/b.png becomes the prefix followed by
            // /content/other/b.png. Other values pass through unchanged.
            if (photourl.StartsWith("/content/articles/") || photourl.StartsWith("/content/other/"))
            {
                photourl = "//content.media-cdn.example/channel" + photourl;
            }
            if (photourl1.StartsWith("/content/articles/") || photourl1.StartsWith("/content/other/"))
            {
                photourl1 = "//content.media-cdn.example/channel" + photourl1;
            }
            if (photourl2.StartsWith("/content/articles/") || photourl2.StartsWith("/content/other/"))
            {
                photourl2 = "//content.media-cdn.example/channel" + photourl2;
            }
            if (photourl3.StartsWith("/content/articles/") || photourl3.StartsWith("/content/other/"))
            {
                photourl3 = "//content.media-cdn.example/channel" + photourl3;
            }
            //insert story
            string sql = @"insert into stories 
select 
       200 as [Category]
      ,'' as [Filename]
      ,'TORRIRIA - ' + @p0 as [LinkLine]
      ,'' as [Headline]
      ,'' as [Byline]
      , @p1 as [ColumnistPhoto]
      , @p2 as [PhotoUrl]
      , @p3 as [PhotoCaption]
      , null as [PhotoHeight]
      ,null as [PhotoWidth]
      ,null as [Largesubhead1]
      ,null as [LargeSubhead]
      , @p4 as [PhotoUrl1]
      , null as [SmallSubhead1]
      ,null as [SmallSubhead]
      ,@p5 as [PhotoCaption1]
      , null as [PhotoHeight1]
      ,null as [PhotoWidth1]
      , @p6 as [PhotoUrl2]
      , @p7 as [PhotoCaption2]
      , null as [PhotoHeight2]
      ,null as [PhotoWidth2]
      ,null as [PhotoUrl3]
      ,null as [PhotoCaption3]
      ,null as [PhotoHeight3]
      ,null as [PhotoWidth3]
      , @p8 as [Title]
      , '' as [SubTitle]
      , @p9 as [Keywords]
      , @p10 as [StringData1]
      , null as [Date1]
      ,null as [Date2]
      ,null as [Date3]
      ,null as [Date4]
      ,null as [Date5]
      ,null as [Date6]
      ,null as [Date7]
      ,null as [Date8]
      ,'' as [StringData2]
      ,null as [StringData3]
      ,null as [StringData4]
      ,null as [StringData5]
      ,null as [StringData6]
      ,null as [StringData7]
      ,null as [Author]
      ,'imported - jsmith - 12/4/2018 - torriria' as [Owner]
      ,null as [Address1]
      ,null as [Address2]
      ,null as [City]
      ,null as [State]
      ,null as [Zipcode]
      ,null as [Country]
      ,null as [Phone]
      ,null as [URL]
      ,null as [intData1]
      ,null as [StringData8]
      ,null as [StringData9]
      ,null as [RealData1]
      ,null as [StringData10]
      ,null as [StringData11]
      ,null as [StringData12]
      ,null as [StringData13]
      ,null as [StringData14]
      ,null as [StringData15]
      ,null as [StringData16]
      ,null as [StringData17]
      , @p11  as [intData2]
      , null as [intData3]
      ,null as [intData4]
      ,null as [intdata5]
      ,null as [intdata6]
      ,null as [intData7]
      , 0 as [intData8]
      , null as [realData2]
      ,null as [intData9]
      ,'imported - jsmith - 12/4/2018 - torriria photo on article'  as [StringData18]
      ,null as [intData10]
      ,'' as [Story]
      ,null as [Sequence]
      ,null as [Association]
      ,getdate() as [CreateDate]
      ,getdate() as [ModifyDate]
      ,null as [expireDate]
      ,1 as [Active]
      ,1 as [Archived]
      ,0 as [Locked]
      ,'' as [LockedBY]
      ,null as [lastlockdate]
      ,getdate() as [StartPublishDate]
      ,'2055-01-01' [EndPublishDate]
      ,null as [realData3]
      ,null as [reaDaat4]
      ,null as [realData5]
      ,null as [realData6]
      ,null as [realData7]
      , @p12 as [orig_id]
  FROM [dbo].[stories] where orig_id=@p12 and category=302 and intdata2=@p11";
            // Positional values: the story's linkline fills @p0, @p3, @p5, @p7, @p8 and @p10; @p1
            // is empty; photourl2 goes to PhotoUrl, photourl to PhotoUrl1 and photourl3 to
            // PhotoUrl2; @p11 is the story's intdata2 and @p12 the legacy photo id.
            object[] values = new object[] { row["linkline"].ToString().Replace("'", "\""), "", photourl2, row["linkline"].ToString().Replace("'", "\""), photourl, row["linkline"].ToString().Replace("'", "\""), photourl3, row["linkline"].ToString().Replace("'", "\""), row["linkline"].ToString().Replace("'", "\""), row["keywords"].ToString().Replace("'", "\""), row["linkline"].ToString().Replace("'", "\""), row["intdata2"], oldrow["id"] };
            // Finds a category-200 story with this legacy id that is already related to a
            // category-302 story on the same intdata2. This is what stops a second run from adding
            // the photo twice.
            var checksql = @"select s.ID from relatedcontent rc inner join stories s on rc.relatedid=s.id 
inner join stories o on o.id=rc.contentid
where s.category=200 and s.orig_id=@p0 
and o.intdata2=@p1
and o.category=302";
            using (SqlConnection oConnection = new SqlConnection(ConfigurationManager.AppSettings["ConnectionString"]))
            using (SqlCommand oCommand = new SqlCommand(checksql, oConnection))
            {
                AddParameters(oCommand, oldrow["id"], row["intdata2"]);
                oConnection.Open();
                id = oCommand.ExecuteScalar().ToInt(0);
                if (oConnection.State == ConnectionState.Open) oConnection.Close();
            }
            // A new photo is inserted only when the check found nothing. Otherwise id is reset to
            // 0, so the caller writes no second RelatedContent row.
            if (id == 0)
            {
                using (SqlConnection oConnection = new SqlConnection(ConfigurationManager.AppSettings["ConnectionString"]))
                using (SqlCommand oCommand = new SqlCommand(sql, oConnection))
                {
                    AddParameters(oCommand, values);
                    oConnection.Open();
                    oCommand.ExecuteScalar();
                    if (oConnection.State == ConnectionState.Open) oConnection.Close();
                }
                using (SqlConnection oConnection = new SqlConnection(ConfigurationManager.AppSettings["ConnectionString"]))
                using (SqlCommand oCommand = new SqlCommand("select top 1 ID from stories where linkline=@p0 and category=200 and orig_id=@p1 and intdata2=@p2 order by ID desc", oConnection))
                {
                    AddParameters(oCommand, "TORRIRIA - " + row["linkline"].ToString().Replace("'", "\""), oldrow["id"], row["intdata2"]);
                    oConnection.Open();
                    id = oCommand.ExecuteScalar().ToInt(0);
                    if (oConnection.State == ConnectionState.Open) oConnection.Close();
                }

            }
            else id = 0;
            return id;
        }
        private static void AddParameters(SqlCommand command, params object[] values)
        {
            for (int n = 0; n < values.Length; n++)
                command.Parameters.AddWithValue("@p" + n, values[n] ?? DBNull.Value);
        }
        /// <summary>
        /// Runs one non-query on a fresh connection to the target database and returns the affected
        /// row count, which callers compare with 0 or 1.
        /// </summary>
        private static int ExecuteWithParameters(string sql, params object[] values)
        {
            using (SqlConnection oConnection = new SqlConnection(ConfigurationManager.AppSettings["ConnectionString"]))
            using (SqlCommand oCommand = new SqlCommand(sql, oConnection))
            {
                AddParameters(oCommand, values);
                oConnection.Open();
                return oCommand.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Calls the named insert procedure with one staging row mapped to its parameters and
        /// returns the key from the procedure's result, or 0 when the call throws.
        /// </summary>
        public int Insert_Article(DataRow article, string sprocname)
        {
            Database db = new Database(ConfigurationManager.AppSettings["ConnectionString"], null);
            // An empty procedure name falls back to insert_article.
            if (sprocname == "")
                sprocname = "insert_article";
            var key = 0;
            try
            {
                // The key is the first cell of the procedure's result table, converted with
                // ToInt(0).
                key = db.Sproc(sprocname)
                    .Parameter("@cms_name", article["cms_name"].ToString())
                    .Parameter("@cms_description", article["cms_description"])
                    .Parameter("@meta_title", article["display_name_headline"])
                    .Parameter("@meta_description", article["meta_description"])
                    .Parameter("@link_headline", article["link_headline"])
                    .Parameter("@display_name_headline", article["display_name_headline"])
                    .Parameter("@sub_title", (article["sub_title"].IsSet() ? article["sub_title"] : ""))
                    .Parameter("@friendly_url", article["friendly_url"])
                    .Parameter("@teaser", article["teaser"])
                    .Parameter("@article_media_type", article["article_media_type"])
                    .Parameter("@article_content_type", article["assignedarticle_content_type"])
                    .Parameter("@article_sub_content_type", article["assignedarticle_sub_content_type"])
                    .Parameter("@keywords", article["keywords"])
                    .Parameter("@website", article["websiteid"])
                    .Parameter("@byline", article["byline"].ToString() == "admin" ? "" : article["byline"].ToString())
                    .Parameter("@parent_website", article["parent_website"])
                    .Parameter("@parent_website_url", article["parent_website_url"])
                    .Parameter("@template_filename", article["template_filename"])
                    .Parameter("@create_date", article["createdate"])
                    .Parameter("@display_posted_date", article["display_posted_date"].ToInt(0))
                    .Parameter("@posted_date_", article["posted_date_"])
                    .Parameter("@startpublishdate", article["startpublishdate"])
                    .Parameter("@is_active", 1)
                    .Parameter("@endpublishdate", "01 -01-2055")
                    .Parameter("@website_content_source", "imported - jsmith - 12/4/2018 - torriria")
                    .Parameter("@story", article["story"])
                    .Parameter("@orig_id", article["orig_id"])
                    .GetTable()
                    .ToInt(0); //returns id
            }
            catch (Exception ex)
            {
                // A failed call leaves key at 0, and the caller receives that 0.
                var msg = ex.StackTrace;
            }


            return key;
        }

    }

}
