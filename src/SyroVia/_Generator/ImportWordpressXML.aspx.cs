/*
 * Links each migrated article row to a photo story built from its legacy counterpart. Page_Load
 * reads the rows carrying the import owner tag from the ConnectionString database and fetches each
 * one's legacy row by orig_id. It hands both rows to insertphoto2, which either creates a
 * category-200 photo story and returns its ID or returns 0. Only a positive ID leads to a
 * RelatedContent row joining the article and the photo. insertphoto builds a similar photo story
 * from a staging-table row instead and returns the ID found by its generated link line.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Elsavel;
using Elsavel.Data;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.XPath;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

namespace SyroVia._Generator
{
    public class ImportWordpressXML : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected DropDownList WebsiteID;
        protected DropDownList ImportFile;

        protected void Page_Load(object sender, EventArgs e)
        {
            int WebsiteID = 294701;
            String WebsiteName = "Sample Archery Magazine";
            String websiteWPCode = "4-BWG";
            Response.Write("Reading with XmlReader");

            Database Database = null;
            // This instance, built with null arguments, is the one that runs the RelatedContent
            // insert inside the row loop, while the reads go through contentDatabase and
            // lookupDatabase.
            Database = new Elsavel.Data.Database(null, null);
            String s = "";

            Database lookupDatabase = null;
            Database contentDatabase = new Elsavel.Data.Database(ConfigurationManager.AppSettings["ConnectionString"], null);
            // Rows being migrated are read from the ConnectionString database. Their original rows
            // are read from the legacy DBConn_BelviTro2 database.
            lookupDatabase = new Elsavel.Data.Database(ConfigurationManager.AppSettings["DBConn_BelviTro2"], null);

            String sqlQueryToCopyPhotos = "";

            // queryoc keeps category-302 stories with the owner tag whose story text holds an
            // embedded video link and whose intdata2 is 181647. The inner joins to the stories
            // referenced by intdata8, intdata9 and intdata2 drop any row missing one of those
            // references.
            String queryoc = @"select s.id, s.linkline, s.story, s.intdata2 
 from stories s
 inner join stories c on c.id=s.intdata8
 inner join stories sc on sc.id=s.intdata9
 inner join stories w on s.intdata2=w.id
 where s.category = 302 
 and s.owner='imported - jdoe - 12/4/2018 - oc' and s.story like '%video_iframe.aspx?vid=%' and s.intdata2=181647
 order by s.id";

            // This result is replaced in the try block below before it is ever read.
            DataTable q = contentDatabase.Query(queryoc).GetTable();

            try
            {
               
                // There is no category filter here, and the photo stories that insertphoto2
                // creates are given this same Owner value, so on a later run they are read back as
                // rows too.
                string query = "select * from stories where owner = 'imported - jdoe - 12/4/2018 - oc'";
                q = contentDatabase.Query(query).GetTable();
                if (q.Rows.Count > 0)
                {
                    foreach (DataRow row in q.Rows)
                    {
                      // Each row has its own try, so a failing row is reported and the loop moves
                      // on; inserts already made for earlier rows stay in place.
                      try
                      {
                        int id = row["id"].ToInt();
                        string story = row["story"].ToString();
                        int childWBID = row["intdata2"].ToInt();
                        // orig_id is the key into the legacy stories table and is used as the id
                        // in the lookup below.
                        int oldid = row["orig_id"].ToInt();
                        
                        String querySelectOldRow = $"select * from stories where id={oldid}";
                               
                        // One query per row goes to the legacy database, and only the first
                        // returned row is used.
                        DataTable dtOld = lookupDatabase.Query(querySelectOldRow).GetTable();

                        // A row with no legacy record gets no photo and writes no message.
                        if (dtOld.Rows.Count > 0)
                        {
                            DataRow oldrow = dtOld.Rows[0];

                            // insertphoto2 returns 0 when a photo for this legacy id is already
                            // related, so a re-run does not add a second RelatedContent row for an
                            // article already handled.
                            int photoID = insertphoto2(row, oldrow);
                            if (photoID > 0)
                            {
                                               
                                // contentid is the article id and relatedid the new photo story
                                // id, with the content and subcontent types taken from the Photo
                                // constants. The sequence is fixed at 1 and the date is the
                                // server's current time.
                                s = @"insert into [RelatedContent] select {0} as contenttype, {1} as subcontenttype, {2} as contentid, {3} as relatedid, {4} as sequence, getdate() as datetime".Plug(Photo.Category, Photo.ObjectSubType.Article, row["id"].ToInt(), photoID, 1);
                                var u = Database.Execute(s);
                            }
                        }
                      }
                      catch (Exception rowEx)
                      {
                        // HtmlEncode makes the exception text display literally in the page
                        // instead of being read as markup, and the row id shows which article
                        // failed.
                        Response.Write(Server.HtmlEncode("Row " + row["id"].ToString() + " failed: " + rowEx.ToString()));
                      }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is written out so a failure outside the row loop is visible.
                string stackTrace = ex.StackTrace;
                Response.Write(Server.HtmlEncode(ex.ToString()));
            }

            Response.Write("Reading with XmlReader");
        }

        /// <summary>
        /// Builds one photo story from a staging-table row and returns the ID looked up for it. The
        /// row must have listthumb, fullpath, photoname, importBatch, caption, keywords, websiteID
        /// and WordpressParent columns.
        /// </summary>
        protected int insertphoto(DataRow row)
        {
            Database Database = null;
            Database = new Elsavel.Data.Database(null, null);
            int photoid = 0;


            String photourl = row["listthumb"].ToString();
            String photourl1 = row["fullpath"].ToString();

            // Only the /content/articles/ prefix is rewritten here, whereas insertphoto2 also
            // rewrites /content/other/. A path such as /content/articles/x.jpg gains the fixed
            // channel host prefix, and images/x.jpg is left as it is.
            if (photourl.StartsWith("/content/articles/"))
            {
                photourl = @"//content.media.example/channel" + photourl;
            }

            if (photourl1.StartsWith("/content/articles/"))
            {
                photourl1 = @"//content.media.example/channel" + photourl1;
            }

            // importBatch goes into ColumnistPhoto, listthumb into PhotoUrl, fullpath into both
            // PhotoUrl1 and PhotoUrl2, and caption into all three caption columns. photoname fills
            // LinkLine after "OC - ", Title and StringData1, websiteID fills intData2, and
            // WordpressParent fills orig_id and the WHERE clause. Being INSERT ... SELECT, it adds
            // one story per staging row whose wordpressparent matches, and none when nothing
            // matches. Single quotes in text values are turned into double-quote characters so the
            // literals stay closed.
            String insertQuery = @"insert into stories 
select 
       200 as [Category]
      ,'' as [Filename]
      ,'OC - {0}' as [LinkLine]
      ,'' as [Headline]
      ,'' as [Byline]
      , '{1}' as [ColumnistPhoto]
      , '{2}' as [PhotoUrl]
      , '{3}' as [PhotoCaption]
      , null as [PhotoHeight]
      ,null as [PhotoWidth]
      ,null as [Largesubhead1]
      ,null as [LargeSubhead]
      , '{4}' as [PhotoUrl1]
      , null as [SmallSubhead1]
      ,null as [SmallSubhead]
      ,'{5}' as [PhotoCaption1]
      , null as [PhotoHeight1]
      ,null as [PhotoWidth1]
      , '{6}' as [PhotoUrl2]
      , '{7}' as [PhotoCaption2]
      , null as [PhotoHeight2]
      ,null as [PhotoWidth2]
      ,null as [PhotoUrl3]
      ,null as [PhotoCaption3]
      ,null as [PhotoHeight3]
      ,null as [PhotoWidth3]
      , '{8}' as [Title]
      , '' as [SubTitle]
      , '{9}' as [Keywords]
      , '{10}' as [StringData1]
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
      , {11}  as [intData2]
      , null as [intData3]
      ,null as [intData4]
      ,null as [intdata5]
      ,null as [intdata6]
      ,null as [intData7]
      , 0 as [intData8]
      , null as [realData2]
      ,null as [intData9]
      ,'imported - jdoe - 12/4/2018 - oc photo on article'  as [StringData18]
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
      , {12} as [orig_id]
  FROM [dbo].[import_wordpress_photo_oc] where wordpressparent={12}".Plug(
                row["photoname"].ToString().Replace("'", "\""),
                row["importBatch"].ToString().Replace("'", "\""),
                photourl,
                row["caption"].ToString().Replace("'", "\""),
                photourl1,
                row["caption"].ToString().Replace("'", "\""),
                photourl1,
                row["caption"].ToString().Replace("'", "\""),
                row["photoname"].ToString().Replace("'", "\""),
                row["keywords"].ToString().Replace("'", "\""),
                row["photoname"].ToString().Replace("'", "\""),
                row["websiteID"].ToInt(),
                row["WordpressParent"].ToInt());

            SqlConnection cn = new SqlConnection(connectionString: ConfigurationManager.AppSettings["ConnectionString"]);

            using (SqlCommand com = new SqlCommand(insertQuery, cn))
            {
                cn.Open();
                object result = com.ExecuteScalar();
                if (cn.State == ConnectionState.Open)
                    cn.Close();
            }


            SqlConnection cn2 = new SqlConnection(connectionString: ConfigurationManager.AppSettings["ConnectionString"]);
            // The lookup rebuilds the link line with the same "OC - " prefix and quote replacement
            // as the insert, so the two strings match. With no ORDER BY, if several stories share
            // that link line, whichever row the server returns first is taken.
            String q = @"select ID from stories where linkline='{0}'".Plug("OC - "+row["photoname"].ToString().Replace("'", "\""));

            using (SqlCommand com = new SqlCommand(q, cn2))
            {
                cn2.Open();
                // ExecuteScalar yields the first column of the first row, here the story ID.
                int result = com.ExecuteScalar().ToInt();
                photoid = result;
                    
                if (cn2.State == ConnectionState.Open)
                    cn2.Close();
            }

            return photoid;
        }

        /// <summary>
        /// Creates a photo story for a migrated article from its legacy row's image URLs, unless
        /// one is already related. It returns the new ID, or 0 when an existing related photo is
        /// found. row supplies linkline, keywords and intdata2, and oldrow supplies id and the
        /// photo URL columns.
        /// </summary>
        protected int insertphoto2(DataRow row, DataRow oldrow)
        {
            Database Database = null;
            Database = new Elsavel.Data.Database(null, null);
            int photoid = 0;


            String photoURLold = oldrow["photourl"].ToString();
            String photourl1old = oldrow["photourl1"].ToString();
            String photourl2old = oldrow["photourl2"].ToString();
            String photourl3old = oldrow["photourl3"].ToString();

            // Each legacy URL starting with /content/articles/ or /content/other/ gets the channel
            // host prefix, for example /content/other/a.jpg. Absolute or other paths are kept
            // unchanged.
            if (photoURLold.StartsWith("/content/articles/") || photoURLold.StartsWith("/content/other/"))
            {
                photoURLold = @"//content.media.example/channel" + photoURLold;
            }

            if (photourl1old.StartsWith("/content/articles/") || photourl1old.StartsWith("/content/other/"))
            {
                photourl1old = @"//content.media.example/channel" + photourl1old;
            }

            if (photourl2old.StartsWith("/content/articles/") || photourl2old.StartsWith("/content/other/"))
            {
                photourl2old = @"//content.media.example/channel" + photourl2old;
            }

            if (photourl3old.StartsWith("/content/articles/") || photourl3old.StartsWith("/content/other/"))
            {
                photourl3old = @"//content.media.example/channel" + photourl3old;
            }

            // The old PhotoUrl2 goes into PhotoUrl, the old PhotoUrl into PhotoUrl1 and the old
            // PhotoUrl3 into PhotoUrl2. The article link line fills LinkLine, the captions, Title
            // and StringData1, and ColumnistPhoto is empty. One row is inserted per category-302
            // story with this orig_id and intdata2, which is the migrated article itself. In text
            // values single quotes become double-quote characters, while in URLs they are doubled
            // so SQL reads them as one quote.
            String q2 = @"insert into stories 
select 
       200 as [Category]
      ,'' as [Filename]
      ,'OC - {0}' as [LinkLine]
      ,'' as [Headline]
      ,'' as [Byline]
      , '{1}' as [ColumnistPhoto]
      , '{2}' as [PhotoUrl]
      , '{3}' as [PhotoCaption]
      , null as [PhotoHeight]
      ,null as [PhotoWidth]
      ,null as [Largesubhead1]
      ,null as [LargeSubhead]
      , '{4}' as [PhotoUrl1]
      , null as [SmallSubhead1]
      ,null as [SmallSubhead]
      ,'{5}' as [PhotoCaption1]
      , null as [PhotoHeight1]
      ,null as [PhotoWidth1]
      , '{6}' as [PhotoUrl2]
      , '{7}' as [PhotoCaption2]
      , null as [PhotoHeight2]
      ,null as [PhotoWidth2]
      ,null as [PhotoUrl3]
      ,null as [PhotoCaption3]
      ,null as [PhotoHeight3]
      ,null as [PhotoWidth3]
      , '{8}' as [Title]
      , '' as [SubTitle]
      , '{9}' as [Keywords]
      , '{10}' as [StringData1]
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
      ,'imported - jdoe - 12/4/2018 - oc' as [Owner]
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
      , {11}  as [intData2]
      , null as [intData3]
      ,null as [intData4]
      ,null as [intdata5]
      ,null as [intdata6]
      ,null as [intData7]
      , 0 as [intData8]
      , null as [realData2]
      ,null as [intData9]
      ,'imported - jdoe - 12/4/2018 - oc photo on article'  as [StringData18]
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
      , {12} as [orig_id]
  FROM [dbo].[stories] where orig_id={12} and category=302 and intdata2={11}".Plug(
                row["linkline"].ToString().Replace("'", "\""),
                "",
                photourl2old.Replace("'", "''"),
                row["linkline"].ToString().Replace("'", "\""),
                photoURLold.Replace("'", "''"),
                row["linkline"].ToString().Replace("'", "\""),
                photourl3old.Replace("'", "''"),
                row["linkline"].ToString().Replace("'", "\""),
                row["linkline"].ToString().Replace("'", "\""),
                row["keywords"].ToString().Replace("'", "\""),
                row["linkline"].ToString().Replace("'", "\""),
                row["intdata2"],
                oldrow["id"]);

            // q5 finds a category-200 story with this legacy id that is already linked through
            // RelatedContent to a category-302 story with the same intdata2; a hit means the photo
            // exists and is related.
            String q5 = @"select s.ID from relatedcontent rc inner join stories s on rc.relatedid=s.id
inner join stories o on o.id=rc.contentid
where s.category=200 and s.orig_id={0} 
and o.intdata2={1}
and o.category=302".Plug( oldrow["id"].ToString(), row["intdata2"].ToString());



            SqlConnection cn2 = new SqlConnection(connectionString: ConfigurationManager.AppSettings["ConnectionString"]);

            using (SqlCommand com = new SqlCommand(q5, cn2))
            {
                cn2.Open();
                int result = com.ExecuteScalar().ToInt();
                photoid = result;

                if (cn2.State == ConnectionState.Open)
                    cn2.Close();
            }

            // Only when no related photo exists is q2 run and the new ID read back.
            if (photoid == 0)
            {

                SqlConnection cn3 = new SqlConnection(connectionString: ConfigurationManager.AppSettings["ConnectionString"]);

                using (SqlCommand com = new SqlCommand(q2, cn3))
                {
                    cn3.Open();
                    object result = com.ExecuteScalar();
                    if (cn3.State == ConnectionState.Open)
                        cn3.Close();
                }


                SqlConnection cn4 = new SqlConnection(connectionString: ConfigurationManager.AppSettings["ConnectionString"]);
                // q6 filters on link line, category, orig_id and intdata2 and takes the highest
                // ID. That is the most recent row if q2 added several or an earlier run left an
                // unrelated copy.
                String q6 = @"select top 1 ID from stories where linkline='{0}' and category=200 and orig_id={1} and intdata2={2} order by ID desc".Plug("OC - " + row["linkline"].ToString().Replace("'", "\""), oldrow["id"], row["intdata2"]);

                using (SqlCommand com = new SqlCommand(q6, cn4))
                {
                    cn4.Open();
                    int result = com.ExecuteScalar().ToInt();
                    photoid = result;

                    if (cn4.State == ConnectionState.Open)
                        cn4.Close();
                }
            }
            else
                photoid = 0;

            return photoid;
        }


    }
}
