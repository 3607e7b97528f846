/*
 * Builds in memory the sitemap entries for the website named by the websiteid query value.
 * Page_Load reads the site, its http_status group setting and the URLs from a stored procedure
 * chosen by website type. Each URL is made absolute, and external links are dropped. Show
 * templates holding {showname}, {id} or {content-id} become one entry per show, or per video, that
 * has related content. Magazine, magazinepremium and microsite types then add their article URLs
 * with a publish date and an optional image. Every accepted URL goes both into sitemap_urls as a
 * string and into sitemap_nodes as a sitemap_node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO.Compression;
using RestSharp;
using Newtonsoft.Json;
using Elsavel;
using Elsavel.Data;
using System.Data.SqlClient;

namespace SyroVia
{
    public partial class GenerateSitemapXMLFile : System.Web.UI.Page
    {
        /// <summary>
        /// sitemap_urls and sitemap_nodes are filled side by side during Page_Load. Most entries
        /// are HTML-encoded, so "?a=1&amp;b=2" is stored as "?a=1&amp;amp;b=2".
        /// </summary>
        public List<string> sitemap_urls = new List<string>();
        public List<sitemap_node> sitemap_nodes = new List<sitemap_node>();
        public List<string> sitemap_urls_articles = new List<string>();
        public string baseUrl;
        public int websiteID;

        public GenerateSitemapXMLFile()
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {

            //get website id
            websiteID = Request.QueryString["websiteid"].ToInt(0);
            Elsavel.Data.Database db = new Elsavel.Data.Database(null, null);
            // A websiteid that gives 0 writes a plain text message and produces no entries.
            if (websiteID == 0)
            {
                Response.Write("website not found");
            }
            else
            {

                //website
                Website ws = db.Get(websiteID).ToWebsite();
                //homepage
                MagazineHomePage hp = new MagazineHomePage();
                Web.MagazineHomePageController hpController = new Web.MagazineHomePageController();
                MagazineHomePage hp2 = new MagazineHomePage();
                NetworkHomePage nhp = new NetworkHomePage();
                Web.NetworkHomePageController nhpController = new Web.NetworkHomePageController();
                NetworkHomePage nhp2 = new NetworkHomePage();
                if (ws.website_type.ToLowerInvariant() == "magazine")
                {
                    // Magazine sites load their home page and its full content through the
                    // controller; every other type loads a network home page instead.
                    hp = db.GetRelated(MagazineHomePage.Category, ws.id, 10).ToMagazineHomePage();
                    hp2 = hpController.GetFull(hp.id, ws.id, 1, 99);
                }
                else
                {
                    nhp = db.GetRelated(326, ws.id, 10).ToNetworkHomePage();
                    nhp2 = nhp;
                }
                
                string key = "GroupSettings" + websiteID;
                GroupSettings gs = new GroupSettings();
                List<GroupSetting> settings = gs.GetByGroup(ws.settings_key);

                //get http_status from group settings
                var http_status_group_setting = settings.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
                // The setting key is compared case-insensitively, and the scheme defaults to
                // "http" when the setting is absent. Later checks compare http_status with the
                // lowercase "https" exactly.
                var http_status = (http_status_group_setting == null ? "http" : http_status_group_setting.Value.ToString());

                //base url 
                baseUrl = http_status + "://" + ws.url;
                // Network sites read from get_sitemap_urls_networks and all other types from
                // get_sitemap_urls. Both take @websiteID, and the loops below take the URL from
                // column 3.
                string func = "get_sitemap_urls";
                if (ws.website_type.ToLowerInvariant() == "network")
                    func = "get_sitemap_urls_networks";
                
                //query to get htm urls  
                System.Data.DataTable dtUrls = db.Sproc(func).Parameter("@websiteID",websiteID).GetTable();
                // Each row can yield no entries, one entry, or one per show or per video.
                foreach (System.Data.DataRow aRow in dtUrls.Rows)
                {
                    // break_foreach_row marks that this row's URL, or the video entries that
                    // replace it, has already been added, which suppresses a later generic add.
                    bool break_foreach_row = false;
                    var url = aRow[3].ToStringOrNull();
                    // Rows with an empty URL add nothing.
                    if (url.Length > 0)
                    {
                        if (url[0].ToStringOrNull() != "/" && !url.Contains("http"))
                        {
                            url = "/" + url;
                        }
                        if (!url.Contains("http") && !url.StartsWith("//"))
                        {
                            url = baseUrl + url;
                        }
                        
                        // Every "http:" in the string is replaced, so absolute links stored with
                        // http follow the site's https setting.
                        if(http_status == "https")
                        {
                            url = url.Replace("http:", "https:");
                        }
                        
                        //skip external urls
                        if (ws.website_type.ToLowerInvariant() == "network")
                        {
                            // Only network sites use this filter and the per-show expansion; all
                            // other types go to the else branch below. A URL matching any listed
                            // address, by substring or exact comparison, is skipped for this row.
                            // The three channel content paths are skipped only when they belong to
                            // a site other than this one.
                            if (
                                (url.Contains("www.facebook.com/")) ||
                                (url.Contains("apps.apple.com/")) ||
                                (url.Contains("www.instagram.com/")) ||
                                (url.Contains("www.twitter.com/")) ||
                                (url.Contains("twitter.com/")) ||
                                (url.Contains("www.youtube.com/")) ||
                                (url.Contains("www.pinterest.com/")) ||
                                (url.Contains("www.corp-site.example/")) ||
                                (url.Contains("//content.media-cdn.example/")) ||
                                (url == http_status + "://www.channel-one.example/") ||
                                (url == http_status + "://www.channel-two.example/") ||
                                (url == http_status + "://www.channel-three.example/") ||
                                (url == "https://app.stream-app.example/") ||
                                (url == http_status + "://www.league-site.example/") ||
                                (url == http_status + "://www.blog-site.example/blog/") ||
                                (url == http_status + "://www.store-site.example/") ||
                                (url == http_status + "://www.channel-three.example/#") ||
                                (url == http_status + "://www.channel-two.example/#") ||
                                (url == http_status + "://www.channel-one.example/#") ||
                                (url.Contains("affiliates.corp-site.example")) ||
                                (url.Contains("www.partner-site.example")) ||
                                (url.Contains("content.media-cdn.example")) ||
                                (url.Contains("affiliates.corp-site.example")) ||
                                (url.Contains("corp-site.example")) ||
                                ((url.Contains("//www.channel-three.example/content")) && (ws.url != "www.channel-three.example")) ||
                                ((url.Contains("//www.channel-two.example/content")) && (ws.url != "www.channel-two.example")) ||
                                ((url.Contains("//www.channel-one.example/content")) && (ws.url != "www.channel-one.example"))
                                )
                            {
                                continue;
                            }


                            // A URL containing "show/" (any case) is a template. It is expanded
                            // once for each show GetShows returns for this website, and the bare
                            // template is never added.
                            if (url.ToLowerInvariant().Contains("show/"))
                            {
                                Web.ShowsController s = new Web.ShowsController();
                                List<Show> show_list = s.GetShows(websiteID, 0, 1, 1000);
                                string gene_url = url;
                                break_foreach_row = false;
                                foreach (Show show in show_list)
                                {
                                    Helper h = new Helper();
                                    string shwFriendlyURL = h.CleanUpFriendlyURL(show.FriendlyUrl, show.Title);
                                    gene_url = url.Replace("{showname}", shwFriendlyURL).Replace("{id}", show.ID.ToString());

                                    //skip show urls that have null content
                                    if (url.ToLowerInvariant().Contains("livecam"))
                                    {
                                        //get content count for page
                                        var service = new SyroVia.Web.LiveStreamService();
                                        // The keyword checks run in this order on the template,
                                        // and only the first keyword found applies. A continue in
                                        // any branch skips just this show. Live cam pages are kept
                                        // only when the show has related live streams.
                                        show.live_stream_list = service.GetRelatedContent(LiveStream.Category, show.ID);
                                        if (show.live_stream_list == null || show.live_stream_list.Count == 0)
                                        {
                                            continue;
                                        }
                                    }
                                    else if (url.ToLowerInvariant().Contains("photos"))
                                    {
                                        //get content count for page
                                        var service = new SyroVia.Web.GalleryController();
                                        show.gallery_list = service.GetRelated(Gallery.Category, show.ID);
                                        // A null or empty list, or a first item whose cms_name is
                                        // "FAILED", counts as no content.
                                        if (show.gallery_list == null || show.gallery_list.Count == 0 || show.gallery_list[0].cms_name == "FAILED")
                                        {
                                            continue;
                                        }
                                    }
                                    else if (url.ToLowerInvariant().Contains("videos"))
                                    {
                                        //get content count for page
                                        var service = new SyroVia.Web.VideoController();
                                        show.video_list = service.GetRelated(Video.Category, show.ID);
                                        if (show.video_list == null || show.video_list.Count == 0 || show.video_list[0].cms_name == "FAILED")
                                        {
                                            continue;
                                        }
                                        // A videos template is replaced by one entry per video,
                                        // built as "show URL/video slug/video id", each with the
                                        // video's modifydate as yyyy-MM-dd.
                                        foreach (var itm in show.video_list)
                                        {
                                            string videourl = h.CleanUpFriendlyURL(itm.friendly_url, itm.display_name_headline);

                                            sitemap_urls.Add(
                                                (HttpUtility.HtmlEncode(
                                                    gene_url + "/" +
                                                    videourl + "/" + itm.id
                                                ))
                                            );
                                            
                                            sitemap_node node = new sitemap_node()
                                            {
                                                loc = (HttpUtility.HtmlEncode(
                                                    gene_url + "/" +
                                                    videourl + "/" + itm.id
                                                )),
                                                last_modified = itm.modifydate.ToString("yyyy-MM-dd")
                                            };

                                            sitemap_nodes.Add(node);
                                        }
                                        // The flag stays set for the later shows of this row, so a
                                        // videos row never adds the bare show URL, only video
                                        // entries.
                                        break_foreach_row = true;
                                        
                                    }
                                    else if (url.ToLowerInvariant().Contains("hosts"))
                                    {
                                        //get content count for page
                                        var service = new SyroVia.Web.PersonalityController();
                                        show.personality_list = service.GetRelated(Personality_Host.Category, show.ID);
                                        if (show.personality_list == null || show.personality_list.Count == 0 || show.personality_list[0].cms_name == "FAILED")
                                        {
                                            continue;
                                        }
                                    }
                                    else if (url.ToLowerInvariant().Contains("podcast"))
                                    {
                                        //get content count for page
                                        var service = new SyroVia.Web.PodCastController();
                                        show.podcast_list = service.GetRelated(PodCast.Category, show.ID);
                                        if (show.podcast_list == null || show.podcast_list.Count == 0 || show.podcast_list[0].cms_name == "FAILED")
                                        {
                                            continue;
                                        }
                                    }

                                    else if (url.ToLowerInvariant().Contains("content-id"))
                                    {
                                        // The sponsor and social checks are separate, so both can
                                        // run on one template. Each fills {content-id} with the id
                                        // of the first related content page, and a show with none
                                        // is skipped.
                                        if (url.ToLowerInvariant().Contains("sponsor"))
                                        {
                                            //get content count for page
                                            show.sponsor_list = db.GetRelated(ContentPage.Category, show.ID, 9).ToContentPages();
                                            if (show.sponsor_list != null && show.sponsor_list.Count > 0)
                                            {
                                                gene_url = gene_url.Replace("{content-id}", show.sponsor_list[0].id.ToString());
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                        if (url.ToLowerInvariant().Contains("social"))
                                        {
                                            //get content count for page
                                            show.social_list = db.GetRelated(ContentPage.Category, show.ID, 11).ToContentPages();
                                            if (show.social_list != null && show.social_list.Count > 0)
                                            {
                                                gene_url = gene_url.Replace("{content-id}", show.social_list[0].id.ToString());
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                    }

                            // This still runs inside the per-show loop, so each show that passed
                            // its content check adds its own expanded URL.
                            if(!break_foreach_row)
                            {
                                        sitemap_urls.Add((HttpUtility.HtmlEncode(gene_url)));
                                        sitemap_node node = new sitemap_node()
                                        {
                                            loc = (HttpUtility.HtmlEncode(gene_url))
                                        };
                                        sitemap_nodes.Add(node);
                                    }

                                }
                            }
                            else
                            {
                                // A network URL that is not a show template is added once,
                                // HTML-encoded.
                                sitemap_urls.Add((HttpUtility.HtmlEncode(url)));
                                sitemap_node node = new sitemap_node()
                                {
                                    loc = (HttpUtility.HtmlEncode(url))
                                };
                                sitemap_nodes.Add(node);
                            }
                        }
                        else
                        {
                            sitemap_node node = new sitemap_node();
                            if (http_status == "https")
                            {
                                url = url.Replace("http:", "https:");
                            }
                            // For other site types, the URL is added unencoded unless it contains
                            // one of these external addresses. Adding it sets break_foreach_row.
                            if (
                                (
                                (!url.Contains("https://www.facebook.com/")) &&
                                (!url.Contains("https://www.instagram.com/")) &&
                                (!url.Contains("https://www.twitter.com/")) &&
                                (!url.Contains("https://twitter.com/")) &&
                                (!url.Contains("https://www.youtube.com/")) &&
                                (!url.Contains("https://www.pinterest.com/")) &&
                                (!url.Contains("https://subs.print-subs.example/?pkey=IBQ4")) &&
                                (!url.Contains("https://www.market-site.example/")) &&
                                (!url.Contains("https://www.corp-site.example/")) &&
                                (!url.Contains("https://itunes.apple.com/")) &&
                                (!url.Contains("apps.apple.com/")) &&
                                (!url.Contains("apps.apple.com")) &&
                                (!url.Contains("https://www.corp-site.example/advertise/"))
                                )
                                )
                            {
                                sitemap_urls.Add(url);
                                node.loc = url;
                                sitemap_nodes.Add(node);
                                break_foreach_row = true;
                            }

                            //get show live cams and make sure to have valid content
                            if (url.Contains("show"))
                            {

                                // Any URL containing "show" is also searched for a show id, even
                                // when it was just added above.
                                int showID = 0;
                                string showIDValue = "";
                                var showURLArray = url.Split("/");
                                if (showURLArray.Length > 5)
                                {
                                    showIDValue = showURLArray[5];
                                    if (showIDValue.ToInt(0) > 0) showID = showIDValue.ToInt(0);
                                    else
                                    {
                                        if (showURLArray.Length > 6)
                                        {
                                            showIDValue = showURLArray[6];
                                            if (showIDValue.ToInt(0) > 0) showID = showIDValue.ToInt(0);
                                        }
                                    }
                                }

                                // When no positive id is found, nothing more is done for this row.
                                if (showID > 0)
                                {
                                    Show show = db.Get(showID).ToShow();
                                    if(show != null)
                                    {
                                        Helper h = new Helper();
                                        string shwFriendlyURL = h.CleanUpFriendlyURL(show.FriendlyUrl, show.Title);
                                        // The row's URL itself is rewritten with the show's name
                                        // and id, so the additions below use the expanded form.
                                        url = url.Replace("{showname}", shwFriendlyURL).Replace("{id}", show.ID.ToString());

                                        //skip show urls that have null content
                                        if (url.ToLowerInvariant().Contains("livecam"))
                                        {
                                            //get content count for page
                                            var service = new SyroVia.Web.LiveStreamService();
                                            show.live_stream_list = service.GetRelatedContent(LiveStream.Category, show.ID);
                                            if (show.live_stream_list == null || show.live_stream_list.Count == 0)
                                            {
                                                // There is no inner loop here, so each continue in
                                                // this section moves on to the next row of dtUrls.
                                                continue;
                                            }
                                        }
                                        else if (url.ToLowerInvariant().Contains("photos"))
                                        {
                                            //get content count for page
                                            var service = new SyroVia.Web.GalleryController();
                                            show.gallery_list = service.GetRelated(Gallery.Category, show.ID);
                                            if (show.gallery_list == null || show.gallery_list.Count == 0 || show.gallery_list[0].cms_name == "FAILED")
                                            {
                                                continue;
                                            }
                                        }
                                        else if (url.ToLowerInvariant().Contains("videos"))
                                        {
                                            //get content count for page
                                            var service = new SyroVia.Web.VideoController();
                                            show.video_list = service.GetRelated(Video.Category, show.ID);
                                            if (show.video_list == null || show.video_list.Count == 0 || show.video_list[0].cms_name == "FAILED")
                                            {
                                                continue;
                                            }
                                            // Video entries are added here even when the row URL
                                            // was already added by the filter above.
                                            foreach (var itm in show.video_list)
                                            {
                                                string videourl = h.CleanUpFriendlyURL(itm.friendly_url, itm.display_name_headline);

                                                sitemap_urls.Add(
                                                    (HttpUtility.HtmlEncode(
                                                        url + "/" +
                                                        videourl + "/" + itm.id
                                                    ))
                                                );
                                                node = new sitemap_node()
                                                {
                                                    loc = (HttpUtility.HtmlEncode(
                                                        url + "/" +
                                                        videourl + "/" + itm.id
                                                    )),
                                                    last_modified = itm.modifydate.ToString("yyyy-MM-dd")
                                                };

                                                sitemap_nodes.Add(node);
                                            }
                                            break_foreach_row = true;
                                        }
                                        else if (url.ToLowerInvariant().Contains("hosts"))
                                        {
                                            //get content count for page
                                            var service = new SyroVia.Web.PersonalityController();
                                            show.personality_list = service.GetRelated(Personality_Host.Category, show.ID);
                                            if (show.personality_list == null || show.personality_list.Count == 0 || show.personality_list[0].cms_name == "FAILED")
                                            {
                                                continue;
                                            }
                                        }
                                        else if (url.ToLowerInvariant().Contains("podcast"))
                                        {
                                            //get content count for page
                                            var service = new SyroVia.Web.PodCastController();
                                            show.podcast_list = service.GetRelated(PodCast.Category, show.ID);
                                            if (show.podcast_list == null || show.podcast_list.Count == 0 || show.podcast_list[0].cms_name == "FAILED")
                                            {
                                                continue;
                                            }
                                        }

                                        else if (url.ToLowerInvariant().Contains("content-id"))
                                        {
                                            if (url.ToLowerInvariant().Contains("sponsor"))
                                            {
                                                //get content count for page
                                                show.sponsor_list = db.GetRelated(ContentPage.Category, show.ID, 9).ToContentPages();
                                                if (show.sponsor_list != null && show.sponsor_list.Count > 0)
                                                {
                                                    url = url.Replace("{content-id}", show.sponsor_list[0].id.ToString());
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                            }
                                            if (url.ToLowerInvariant().Contains("social"))
                                            {
                                                //get content count for page
                                                show.social_list = db.GetRelated(ContentPage.Category, show.ID, 11).ToContentPages();
                                                if (show.social_list != null && show.social_list.Count > 0)
                                                {
                                                    url = url.Replace("{content-id}", show.social_list[0].id.ToString());
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                            }
                                        }

                                        // The expanded show URL is added only when the filter
                                        // above did not already add the row and no video entries
                                        // were written.
                                        if (!break_foreach_row)
                                        {
                                            sitemap_urls.Add((HttpUtility.HtmlEncode(url)));
                                            node = new sitemap_node()
                                            {
                                                loc = (HttpUtility.HtmlEncode(url))
                                            };
                                            
                                            sitemap_nodes.Add(node);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //magazines and microsites get articles also
                if (ws.website_type.ToLowerInvariant() == "magazine" || ws.website_type.ToLowerInvariant() == "magazinepremium" || ws.website_type.ToLowerInvariant() == "microsite")
                {
                    // Only magazine, magazinepremium and microsite types reach this. From each row
                    // the code uses columns 0 and 1 to rebuild editorial paths, 1 and 2 as title
                    // and caption, 3 as the URL, 5 as the image file URL, 6 and 7 as image meta
                    // texts, and 8 as the publish date.
                    System.Data.DataTable dtUrls_articles = db.Sproc("get_sitemap_urls_articles").Parameter("@websiteID", websiteID).GetTable();
                    Helper helper = new Helper();
                    foreach (System.Data.DataRow aRow in dtUrls_articles.Rows)
                    {
                        var url = aRow[3].ToStringOrNull();

                        // An empty slug ("/editorial//") is rebuilt as "/editorial/", then the
                        // friendly form of the column 1 title, then "/", then column 0.
                        if (url.Contains("/editorial//"))
                        {
                            url = "/editorial/" +  helper.CleanUpFriendlyURL("", aRow[1].ToStringOrNull()) + "/" + aRow[0].ToStringOrNull();

                        }
                        url = helper.CleanUpURL(url);
                        if (url.Length > 0)
                        {
                            if (url[0].ToStringOrNull() != "/" && !url.Contains("http"))
                            {
                                url = "/" + url;
                            }
                            // Here the base URL is prefixed whenever "http" appears nowhere in the
                            // URL.
                            if (!url.Contains("http"))
                            {
                                url = baseUrl + url;
                            }
                            
                            if(http_status == "https")
                            {
                                url = url.Replace("http:", "https:");
                            }
                               
                            
                            sitemap_urls.Add(
                                ( HttpUtility.HtmlEncode(url)
                                ));

                            //create url data
                            sitemap_node node = new sitemap_node();
                            
                            sitemap_image img = new sitemap_image();

                            // Each column is copied as a string with every control character
                            // removed, tabs and line breaks included.
                            string[] row_array = new string[aRow.ItemArray.Length];

                            for (int i = 0; i < aRow.ItemArray.Length; i++)
                            {
                                row_array[i] = aRow[i].ToStringOrNull();
                                if (row_array[i] != null)
                                    row_array[i] = new string(row_array[i].ToCharArray().Where(c => !Char.IsControl(c)).ToArray());

                            }
                            string title = row_array[1].ToStringOrNull();
                            string caption = row_array[2].ToStringOrNull();
                            string fileurl = row_array[5].ToStringOrNull();

                            string imgMetaTitle = row_array[6].ToStringOrNull();
                            string imgMetaCaption = row_array[7].ToStringOrNull();

                            DateTime publish_date = row_array[8].ToDate();

                            int lastindexOf = 0;
                            int length = 0;

                            string fname = "";
                            string encoded_url = "";

                            // An image is attached only for a nonempty file URL that contains
                            // "http" after the rewrites below.
                            if (fileurl != null && fileurl.Length > 0)
                            {
                                if (!fileurl.Contains("http") && fileurl.Contains("//"))
                                {
                                    fileurl = http_status + ":" + fileurl;
                                }
                                if (fileurl.ToLowerInvariant().Contains(ws.url.ToLowerInvariant()) && ws.photo_base_url != null && ws.photo_base_url != "") fileurl = fileurl.Replace(ws.url, ws.photo_base_url).Replace("http://", "https://");

                                if (fileurl.Contains("http"))
                                {
                                    // The part after the last '/' is URL-encoded and put back, so
                                    // ".../my photo.jpg" becomes ".../my+photo.jpg". Replace
                                    // changes every occurrence of that name in the URL, and each
                                    // "http:" then becomes "https:".
                                    lastindexOf = fileurl.LastIndexOf("/");
                                    length = fileurl.Length;
                                    fname = fileurl.Substring(lastindexOf + 1, (length - lastindexOf - 1));
                                    encoded_url = System.Web.HttpUtility.UrlEncode(fname);
                                    img.loc = fileurl.Replace(fname, encoded_url).Replace("http:", "https:");
                                    // The caption comes from column 6, else column 2, and the
                                    // title from column 7, else column 1. Either stays unset when
                                    // both of its sources are empty.
                                    if (imgMetaTitle != null && imgMetaTitle.Length > 0)
                                    {
                                        img.caption = imgMetaTitle;
                                    }
                                    else if (caption != null && caption.Length > 0)
                                    {
                                        img.caption = caption;
                                    }

                                    if (imgMetaCaption != null && imgMetaCaption.Length > 0)
                                    {
                                        img.title = imgMetaCaption;
                                    }
                                    else if (title != null && title.Length > 0)
                                    {
                                        img.title = title;
                                    }
                                    node.image = img;
                                }
                            }
                            // loc is HTML-encoded like the matching sitemap_urls entry, and
                            // last_modified is the publish date as yyyy-MM-dd.
                            node.loc = HttpUtility.HtmlEncode(url);
                            node.last_modified = publish_date.ToString("yyyy-MM-dd");
                            sitemap_nodes.Add(node);
                        }
                    }
                }
                
            }
        }



    }
}
