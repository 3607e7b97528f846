using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using SyroVia.Web;
using Newtonsoft.Json;
using System.Web;
using System.Configuration;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Data;
using Elsavel;
using Newtonsoft.Json.Linq;
using Elsavel.Data;


namespace SyroVia.Web
{
    /// <summary>
    /// Gallery endpoints and a nested service. Its catch blocks return the "FAILED" item without
    /// logging.
    /// </summary>
    public class GalleryController : BaseController
    {
        /// <summary>
        /// Gets a single gallery
        /// </summary>
        /// <param name="gallery_id">id of gallery to fetch; </param>
        /// <returns>The gallery object</returns>
        public Gallery GetById(int gallery_id)
        {
            try
            {

                Gallery gallery = new Gallery();
                GalleryService cs = new GalleryService();
                gallery = cs.GetGalleryById(gallery_id);

                //add photos
                PhotoControllerService pcs = new PhotoControllerService();
                // Photos come from PhotoControllerService, keyed on the gallery id.
                List<Photo> photo_list = pcs.GetRelatedContent(gallery_id);
                if (photo_list.Count > 0)
                {
                    gallery.photos = photo_list;
                    // total_row_count is set only when photos were found. An empty gallery keeps
                    // its mapped value and gets an empty, non-null photo list.
                    gallery.total_row_count = photo_list.Count;
                }else {
                    gallery.photos = new List<Photo>();
                }


                if (gallery == null)
                {
                    throw new Exception("No Gallery was returned.");
                }
                return gallery;

            }
            catch (Exception e)
            {
                Gallery errorItem = new Gallery();
                errorItem.cms_name = "FAILED";
                errorItem.cms_description = "Exception: " + e.Message;
                return errorItem;
            }
        }

        /// <summary>
        /// Fetches a list of related galleries
        /// </summary>
        /// <param name="id">The id of the content</param>
        /// <returns>List of related galleries of the specified category and id</returns>

        public List<Gallery> GetRelated(int category, int id, int start = 0, int take = 0)
        {
            try
            {
                List<Gallery> gallery_list = new List<Gallery>();

                GalleryService cs = new GalleryService();
                gallery_list = cs.GetRelatedContent(category, id);

                // No matches is treated as an error. The caller receives a one-item list with the
                // "FAILED" marker.
                if (gallery_list == null || gallery_list.Count == 0)
                {
                    throw new Exception("No related gallerys were returned.");
                }

                return gallery_list;

            }
            catch (Exception e)
            {
                Gallery errorItem = new Gallery();
                List<Gallery> gallery_list = new List<Gallery>();
                errorItem.cms_name = "FAILED";
                errorItem.cms_description = "Exception: " + e.Message;
                gallery_list.Add(errorItem);
                return gallery_list;

            }

        }

        /// <summary>
        /// Fetches a list of galleries related to items related to a listing page
        /// </summary>
        /// <param name="listing_page_id">The id of the listing page</param>
        /// <returns>List of galleries</returns>

        public List<Gallery> GetGalleryRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int start = 0, int take = 0)
        {
            try
            {
                List<Gallery> gallery_list = new List<Gallery>();

                GalleryService cs = new GalleryService();
                gallery_list = cs.GetGalleryByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, start);

                if (gallery_list == null || gallery_list.Count == 0)
                {
                    throw new Exception("No related gallerys were returned.");
                }

                return gallery_list;

            }
            catch (Exception e)
            {
                Gallery errorItem = new Gallery();
                List<Gallery> gallery_list = new List<Gallery>();
                errorItem.cms_name = "FAILED";
                errorItem.cms_description = "Exception: " + e.Message;
                gallery_list.Add(errorItem);
                return gallery_list;

            }

        }

        /// <summary>
        /// Service Layer
        /// </summary>
        public class GalleryService
        {

            /// <summary>
            /// Gets a single Gallery 
            /// </summary>
            /// <param name="id">id of gallery to fetch; </param>
            /// <returns>Gallery object</returns>
            public Gallery GetGalleryById(int id)
            {

                Gallery gallery = new Gallery();

                Database database = new Database(null,null);

                gallery = database.Get(id).ToGallery();

                return gallery;

            }

            
            /// <summary>
            /// Gets a collection of Gallerys related to the passed in category 
            /// </summary>
            /// <param name="category">int of category to check; </param>
            /// <returns>List of Gallery objects</returns>
            public List<Gallery> GetRelatedContent(int category, int id)
            {

                List<Gallery> gallerys_list = new List<Gallery>();

                Database database = new Database(null, null);

                gallerys_list = database.GetRelated(category, id).ToGallerys();

                return gallerys_list;

            }



            /// <summary>
            /// Gets a collection of Gallerys related to the passed in category and itself item
            /// Example: Galleries connected to coverage listings... but only those galleries connected to coverage_article items
            /// </summary>
            /// <param name="category_id_needed">int of category to check for; </param>
            /// <param name="category_id_item">int of category of related content used for mapping; example coverage_article... all galleries must be connected to related coverage_article item(s)</param>
            /// <param name="listing_page_id">int listing page id</param>
            /// <returns>List of Gallery objects</returns>
            public List<Gallery> GetGalleryByRelatedToItemRelatedToListing(int category_id_needed, int category_id_item, int listing_page_id, int take, int page)
            {

                List<Gallery> gallerys_list = new List<Gallery>();
                BaseController bc = new BaseController();

                // "hero" is passed through to the base lookup. The rows are mapped with
                // ToGallerysWithHeros, so each gallery carries a hero photo.
                gallerys_list = bc.GetByRelatedToItemRelatedToListing(category_id_needed, category_id_item, listing_page_id, take, page, "hero").ToGallerysWithHeros();

                return gallerys_list;

            }


            /// <summary>
            /// Returns null instead of throwing when the setting cannot be read. The caller checks
            /// for null and then returns an empty list.
            /// </summary>
            private SqlConnection GetSQLConnection()
            {
                SqlConnection con = new SqlConnection();
                try
                {
                    con.ConnectionString = ConfigurationManager.AppSettings.Get("CompassConnectionStringASPNET");
                }
                catch
                {
                    return null;
                }

                return con;
            }


            /// <summary>
            /// Gets a gallery object based on website_id, compass_user_id and /or keywords list
            /// </summary>
            /// <param name="start">The page of galleries to retrieve</param>
            /// <param name="take">The amount of galleries to retrieve (with max photos)</param>
            /// <param name="website_id_list">list of website ids to match; could be empty or 1 or many ... can be any rule like 1,2, 3+ etc</param>
            /// <param name="compass_user_id_list">list of compass_user_id_list ids to match; could be empty or 1 or many... can be any rule like 1,2, 3+ etc</param>
            /// <param name="keywords">comma delimilited list of keywords to match; could be emp</param>
            /// <returns>List of Galleries with their photos. Some galleries may still have 0 photos</returns>
            public List<Gallery> GetPhotoPackGalleriesByFilters(List<int> website_id_list, List<int> compass_user_id_list, string keywords, int start = 1, int take = 20)
            {



                //declare gallery list
                //declare gallery
                List<Gallery> gallery_list = new List<Gallery>();



                //normal connection for non photo pack items
                Database compass_stored_procudures = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"],null);


                //template string for sql
                string sql_template_for_gallery_plus_photo_pack = $@"
                select 
                id 
                ,intData2
                ,LinkLine 
                ,StringData1
                ,Keywords
                ,Headline
                ,SubTitle
                ,Title
                ,StringData2
                ,Filename
                ,Byline
                ,LargeSubhead
                ,Largesubhead1
                ,'' STORY
                ,Archived
                ,intdata4
                ,owner
                ,StartPublishDate
                ,EndPublishDate
                ,CreateDate
                ,ModifyDate
                ,'' PhotoUrl
                ,'' PhotoUrl1
                ,'' PhotoUrl3
                ,'' PhotoCaption
                ,'' PhotoCaption1
                ,count(photo_id) TotalRowCount
                --get hero photo
                ,PhotoUrl2 = (
                    select top 1 hp.PhotoUrl2
                    from stories hp
                    inner join RelatedContent rg on rg.ContentID = x.id and rg.Sequence=1
                    and rg.RelatedID=hp.id
                    where
                     hp.category = 200
                      AND hp.StartPublishDate <= GETDATE() AND hp.EndPublishDate >= GETDATE()
                      AND hp.Active = 1 AND hp.Archived = 1
                    )
                from (
                        SELECT s.id 
                        ,s.intData2
                        ,s.LinkLine 
                        ,s.StringData1
                        ,s.Keywords
                        ,s.Headline
                        ,s.SubTitle
                        ,s.Title
                        ,s.StringData2
                        ,s.Filename
                        ,s.Byline
                        ,s.LargeSubhead
                        ,s.Largesubhead1
                        ,'' STORY
                        ,s.Archived
                        ,s.intdata4
                        ,s.owner
                        ,s.StartPublishDate
                        ,s.EndPublishDate
                        ,s.CreateDate
                        ,s.ModifyDate
                        ,p.id photo_id
                        ,P.PhotoUrl
                        ,P.PhotoUrl1
                        ,p.PhotoUrl2 
                        ,P.PhotoUrl3
                        ,P.PhotoCaption
                        ,P.PhotoCaption1
                        ,r_ph.Sequence
                        --,0 TotalRowCount
                        FROM[dbo].[stories] s
                        left join relatedcontent r_ph on s.id = r_ph.contentid and contenttype = 200 --and r_ph.Sequence = 1 
                        left join stories p on r_ph.RelatedID = p.id and p.category = 200
                          AND p.StartPublishDate <= GETDATE() AND p.EndPublishDate >= GETDATE()
                          AND p.Active = 1 AND p.Archived = 1
                        WHERE s.category = 134 and s.intData4 = 1
                                  
               
                ";

                // These are prefixes for the generated parameter names. They must match between
                // BuildWhereInClause and AddParamsToCommand, or the SQL will reference parameters
                // that were never added.
                string website_id_input_string = "website_id";
                string compass_user_id_input_string = "compass_user_id";
                string keywords_input_string = "keywords"; // constant
                // The index in this list gives each keyword's parameter suffix: keywords0,
                // keywords1, and so on.
                List<string> cleaned_keyword_list = new List<string>();

                //add website id's to where clause
                if (website_id_list.Count > 0)
                {
                    //add base where clause for website_id
                    sql_template_for_gallery_plus_photo_pack += "  and s.intdata2 in ({0})";

                    //overlay param list for this where clause
                    sql_template_for_gallery_plus_photo_pack = SqlWhereInParamBuilder.BuildWhereInClause(sql_template_for_gallery_plus_photo_pack, website_id_input_string, website_id_list);
                }

                //add compass_user_id_list to where clause
                if (compass_user_id_list.Count > 0)
                {
                    //add base where clause for compass_user_id
                    sql_template_for_gallery_plus_photo_pack += "  and s.owner in ({0})";

                    //overlay param list for this where clause
                    sql_template_for_gallery_plus_photo_pack = SqlWhereInParamBuilder.BuildWhereInClause(sql_template_for_gallery_plus_photo_pack, compass_user_id_input_string, compass_user_id_list);
                }

                //add keywords 
                //keywords must be a comma seperate list of keywords
                if (keywords != null)
                {
                    // Null and empty keywords both skip filtering altogether.
                    if (keywords != string.Empty)
                    {

                        // Every comma-separated part adds its own LIKE clause, and each must
                        // match. "bass,lake" needs both words to appear in Keywords.
                        string[] keyword_list = keywords.Split(',');
                        foreach (string k in keyword_list)
                        {
                            // Each keyword is HTML-encoded before it is bound as a parameter, so
                            // it matches only the encoded form of the text.
                            string cleaned_keyword = HttpUtility.HtmlEncode(k);

                            //add base where clause for keywords
                            sql_template_for_gallery_plus_photo_pack += "  and s.keywords LIKE '%' + @" + keywords_input_string + cleaned_keyword_list.Count + " + '%'";
                            cleaned_keyword_list.Add(cleaned_keyword);
                        }
                    }

                }




                //end of sql statement
                sql_template_for_gallery_plus_photo_pack += @" 
                     ) x
                    GROUP BY  
                    id 
                    ,intData2
                    ,LinkLine 
                    ,StringData1
                    ,Keywords
                    ,Headline
                    ,SubTitle
                    ,Title
                    ,StringData2
                    ,Filename
                    ,Byline
                    ,LargeSubhead
                    ,Largesubhead1
                    
                    ,Archived
                    ,intdata4
                    ,owner
                    ,StartPublishDate
                    ,EndPublishDate
                    ,CreateDate
                    ,ModifyDate
                    order by LinkLine
                    OFFSET((@page - 1) * @take) ROWS
                    FETCH NEXT @take ROWS ONLY; ";

                // If no connection could be built, the block is skipped and an empty list is
                // returned.
                using (SqlConnection cs = GetSQLConnection())
                {
                    if (cs != null)
                    {
                        SqlCommand cmd = new SqlCommand(sql_template_for_gallery_plus_photo_pack, cs); //template to use for stored procedure

                        // Empty lists add no parameters, which matches having added no IN clause
                        // for them.
                        SqlWhereInParamBuilder.AddParamsToCommand<int>(cmd, website_id_input_string, website_id_list); // build and overlay param list for website_id_list
                        SqlWhereInParamBuilder.AddParamsToCommand<int>(cmd, compass_user_id_input_string, compass_user_id_list); // build and overlay param list for compass_user_id_list

                        //add keyword parameters
                        for (int i = 0; i < cleaned_keyword_list.Count; i++)
                        {
                            cmd.Parameters.AddWithValue("@" + keywords_input_string + i, cleaned_keyword_list[i]);
                        }

                        //add our parameters
                        cmd.Parameters.AddWithValue("@page", start);// overlay our @page (for paging)
                        cmd.Parameters.AddWithValue("@take", take); // overlay our @take (for paging)

                        //execute command
                        cs.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet("Galleries");
                        da.Fill(ds);
                        // Only the first result table is used. The query produces exactly one.
                        var dt = ds.Tables[0];
                        // TotalRowCount is count(photo_id). Because photos are left-joined, NULLs
                        // are not counted, and a gallery with no live photos shows 0.
                        gallery_list = dt.ToGallerysWithHeros(); // map galleries with hero
                        cs.Close();
                        cs.Dispose();

                    }

                }


                return gallery_list;
            }
        }

    }
    
}
