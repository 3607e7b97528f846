/*
 * Renders a single article in a stripped-down page. On the first request it resolves the article
 * id from the route or the query string, loads the article through ArticleController, and then
 * enriches and rewrites articleItem step by step. The website record, related content-type
 * listings, hero photo, video, live stream and sponsor are fetched through Database and the
 * controllers, and their results fill the public fields and CSS strings the markup reads. The
 * story HTML then passes through Editorial.CleanUpShortCodes and receives a gallery slider, three
 * ad slots and pull-quote markup, in that order, because each later step searches the HTML the
 * previous one produced.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    /// <summary>
    /// Page whose public fields and properties are filled in OnLoad for the markup to read; most
    /// start empty or zero and keep that value when the related lookup finds nothing.
    /// </summary>
    public class EditotialBare : System.Web.UI.Page
    {
        protected int articleId { get; set; }
        protected int listingID;
        protected int start;
        protected int take;
        protected int page;
        protected int photoID;
        protected int cnt;
        protected int totalcnt;

        protected System.Web.UI.WebControls.Literal BylineandPostedDate;
        protected System.Web.UI.HtmlControls.HtmlGenericControl hero_photo;
        protected System.Web.UI.HtmlControls.HtmlGenericControl VideoPlayerDiv;

        public Elsavel.Data.Articles articleItem { get; set; }
        public string ListingTitle { get; set; }
        public string extraContentCSS { get; set; }
        public string storyReplaced { get; set; }
        public string articleContentType { get; set; }
        public string articleSubContentType { get; set; }

        public string moreLink { get; set; }
        public Elsavel.Data.Sponsor sponsor { get; set; }

        public string prevLink;
        public string nextLink;
        public string websiteUrl { get; set; }
        public string VideoCss { get; set; }
        public string dash;
        public string post_date_String;

        public string sponsorLogo;
        public string sponsorName;
        public string sponsorUrl;
        /// <summary>
        /// Zero on a new instance, so OnLoad sets it to 300; it then drives both the HTTP expiry
        /// and the expiry passed to every cached lookup in OnLoad.
        /// </summary>
        public int cacheSeconds;
        public Website website;
        public int articleContentTypeListingID;
        public int articleSubContentTypeListingID;
        public string articleCSS { get; set; }
        public string articleCss2 { get; set; }
        public string articleCss3 { get; set; }
        public string artcileCss4 { get; set; }
        /// <summary>
        /// Holds a leading space when set; stays empty unless the visible hero photo has
        /// add_overlay equal to 1.
        /// </summary>
        public string heroPhotoOverlayClass = "";
        /// <summary>
        /// Becomes 1 only when an active sponsor is attached in OnLoad.
        /// </summary>
        public int isSponsored { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            // All work sits inside this check, base.OnLoad included, so a postback does nothing
            // here.
            if (!Page.IsPostBack)
            {

                base.OnLoad(e);

                isSponsored = 0;

                // Default layout classes; an active sponsor replaces them further down.
                articleCSS = "col-xs-12 col-sm side-bar related-articles is-sidebar is-mobile-pager";

                articleCss2 = "col-xs-12 col-sm";

                articleCss3 = "col-xs-2 col-sm-1 last-xs side-bar is-sidebar";

                artcileCss4 = "content col-xs-10 col-sm-11";

                // The route value "id" wins; the "article-id" query string is read only when the
                // route yields 0, and a 0 after both sends the visitor to default.aspx.
                articleId = Page.RouteData.Values["id"].ToInt();

                if (articleId == 0)
                    articleId = Convert.ToInt32(Request.QueryString["article-id"]);

                if (articleId == 0)
                    Response.Redirect("default.aspx");


                if (cacheSeconds == 0)
                {
                    cacheSeconds = 300;
                }

                Database db = new Database();



                take = 10;

                page = Request.QueryString["page"].ToInt(1);





                // Responses are publicly cacheable for cacheSeconds, and SetValidUntilExpires
                // keeps the cached copy until then even if a client asks to revalidate.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // The footer's three sticky-footer literals are hidden when present; a missing
                // footer or literal is simply skipped.
                var footer = (SyroVia.Controls.Footer)Extensions.FindControlInControl("FooterNavigation", Page);

                if (footer != null)
                {
                    System.Web.UI.WebControls.Literal ltrl;

                    ltrl = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfooternet", footer);
                    if (ltrl != null) ltrl.Visible = false;

                    ltrl = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfootermag", footer);
                    if (ltrl != null) ltrl.Visible = false;

                    ltrl = (System.Web.UI.WebControls.Literal)Extensions.FindControlInControl("stickyfootermicro", footer);
                    if (ltrl != null) ltrl.Visible = false;
                }

                SyroVia.Web.ArticleController ar = new SyroVia.Web.ArticleController();

                articleItem = ar.GetById(articleId);

                int websiteId = 0;

                Website websiteItem = new Website();

                if (articleItem != null)
                {
                    articleItem.link_headline = articleItem.link_headline.ToNonSpecialCharacters();
                }

                // A display headline of "Error" marks a failed lookup: placeholder text is shown,
                // and websiteItem stays a new Website with websiteId 0, so later lookups keyed on
                // the website use 0.
                if (articleItem.display_name_headline == "Error")
                {
                    articleItem.link_headline = "No Article Found";
                    articleItem.story = "No Article Found";

                }
                else
                {
                    websiteId = articleItem.website;
                    websiteItem = db.GetCached(websiteId, DateTime.Now.AddSeconds(cacheSeconds)).ToWebsite();
                }



                int articleContType = articleItem.article_content_type;

                SyroVia.Web.ArticleContentTypeController act = new SyroVia.Web.ArticleContentTypeController();
                // Only the first related listing's id is kept; with no result the listing id stays
                // 0, and the ad-tag fallback below still uses it.
                var articleContentTypeList = act.GetRelatedList(articleItem.website, articleItem.article_content_type, null, 0, 0);

                if (articleContentTypeList != null && articleContentTypeList.Count > 0)
                    articleContentTypeListingID = articleContentTypeList[0].id;


                int artScType = articleItem.article_sub_content_type;

                SyroVia.Web.ArticleSubContentTypeController ast = new SyroVia.Web.ArticleSubContentTypeController();
                var artSubContTypeList = ast.GetRelatedList(articleItem.website, articleItem.article_sub_content_type, null, 0, 0);

                if (artSubContTypeList != null && artSubContTypeList.Count > 0)
                    articleSubContentTypeListingID = artSubContTypeList[0].id;


                bool isGalleryFullpage = false;
                hero_photo.EnableViewState = false;

                string heroURL = "";

                // A hero photo is looked up only when the article has none. If the found photo's
                // URL appears in the story at a position from 1 to 499, the separate hero element
                // is hidden; a photo with id 0, or no photo at all, also hides it.
                if (articleItem.hero_photo == null)
                {
                    Photo heroPhoto = db.GetRelated(Photo.Category, articleItem.id, -1).ToPhoto();

                    if (heroPhoto != null)
                    {
                        if (heroPhoto.id > 0)
                        {
                            articleItem.hero_photo = heroPhoto;

                            // Embedded image URLs are first rewritten against the website URL and
                            // then passed through ReplaceHttpWithSlashSlash, in that order.
                            articleItem.hero_photo.hero_image_url = Editorial.ReplaceEmbeddedImageURLS(articleItem.hero_photo.hero_image_url, websiteItem.url);

                            articleItem.hero_photo.hero_image_url = articleItem.hero_photo.hero_image_url.ReplaceHttpWithSlashSlash();

                            heroURL = articleItem.hero_photo.hero_image_url.ReplaceHttpWithSlashSlash();

                            if (articleItem.hero_photo.display_name_headline.Trim() == "")
                            {
                            }


                            if (articleItem.story.IndexOf(articleItem.hero_photo.hero_image_url) > 0 && articleItem.story.IndexOf(articleItem.hero_photo.hero_image_url) < 500)
                            {
                                hero_photo.Visible = false;
                            }
                        }
                        else
                        {
                            hero_photo.Visible = false;
                        }
                    }
                    else
                    {
                        hero_photo.Visible = false;
                    }
                }

                // The overlay class applies only when the hero is still visible after the checks
                // above.
                if (hero_photo.Visible && articleItem.hero_photo != null)
                {
                    if (articleItem.hero_photo.add_overlay == 1)
                    {
                        heroPhotoOverlayClass = " image-overlay";
                    }
                }




                BylineandPostedDate.Text = Editorial.FormatByline(articleItem);




                SyroVia.Web.VideoService v = new SyroVia.Web.VideoService();
                Video video = v.GetRelatedContent(Elsavel.Data.Video.Category, articleId).FirstOrDefault();

                if (video != null)
                {
                    articleItem.video = video;
                }

                LiveStream LiveStream = db.GetRelated(Elsavel.Data.LiveStream.Category, articleId, -1).ToLiveStream();
                if (LiveStream != null)
                {
                    articleItem.live_stream = LiveStream;
                }

                // Only the first related video is attached; a video hides the hero photo and shows
                // the player, and without one the player div is hidden.
                if (articleItem.video != null)
                {
                    hero_photo.Visible = false;
                    VideoPlayerDiv.Visible = true;
                    VideoCss = " video";
                }
                else
                {
                    VideoPlayerDiv.Visible = false;
                }


                // A sponsor counts only with a positive ID and IS_Active of 1; then the sidebar
                // and main column switch to fixed 3 and 9 column widths, and the sponsor's logo,
                // name and link are copied out for the markup. An inactive sponsor is still
                // attached to the article but changes nothing else.
                Sponsor sponsor = db.GetRelated(Sponsor.Category, articleItem.id, -1).ToSponsor();

                if (sponsor != null)
                {
                    articleItem.sponsor = sponsor;

                    if (articleItem.sponsor.ID > 0 && articleItem.sponsor.IS_Active == 1)
                    {

                        articleCSS = "col-xs-12 col-sm-3 col-md-3 col-lg-3 side-bar is-sidebar";

                        articleCss2 = "col-xs-12 col-sm-9 col-md-9 col-lg-9";

                        articleCss3 = "col-xs-2 col-sm-1 last-xs side-bar is-sidebar";

                        artcileCss4 = "content col-xs-10 col-sm-11";

                        isSponsored = 1;

                        sponsorLogo = articleItem.sponsor.ImageUrl_Small;
                        sponsorName = articleItem.sponsor.SponsorName;
                        sponsorUrl = articleItem.sponsor.LinkUrl;



                    }
                }

                Database dbMag = new Database();

                MagazineHomePage mh = new MagazineHomePage();
                PortalHomePage ph = new PortalHomePage();

                // A website_type of "magazine" loads the magazine home page and any other type
                // loads the portal home page; the unused one stays a new instance.
                if (websiteItem.website_type.ToLowerInvariant() == "magazine")
                {
                    mh = dbMag.GetRelatedCached(MagazineHomePage.Category, websiteItem.id, DateTime.Now.AddSeconds(cacheSeconds)).ToMagazineHomePage();
                }
                else
                {
                    ph = dbMag.GetRelatedCached(PortalHomePage.Category, websiteItem.id, DateTime.Now.AddSeconds(cacheSeconds)).ToPortalHomePage();
                }


                VideoPlayer videoPlayerItem = dbMag.GetRelatedCached(VideoPlayer.Category, websiteId, DateTime.Now.AddSeconds(cacheSeconds), 12).ToVideoPlayer();






                Elsavel.Helper h = new Elsavel.Helper();
                // The video ad tag URL is looked up from the most specific key to the least:
                // article id, sub content type listing, content type listing, home page id, then
                // website id. The first result that IsSet accepts is kept, and the later lookups
                // are skipped.
                string adTagURL = h.getAdTagUrl(AdTagsVideo.Category, articleItem.id, DateTime.Now.AddSeconds(cacheSeconds));

                if (!adTagURL.IsSet())
                    adTagURL = h.getAdTagUrl(AdTagsVideo.Category, articleSubContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));

                if (!adTagURL.IsSet())
                    adTagURL = h.getAdTagUrl(AdTagsVideo.Category, articleContentTypeListingID, DateTime.Now.AddSeconds(cacheSeconds));

                if (!adTagURL.IsSet())
                    adTagURL = h.getAdTagUrl(AdTagsVideo.Category, (websiteItem.website_type.ToLowerInvariant() == "magazine" ? mh.id : ph.id), DateTime.Now.AddSeconds(cacheSeconds));

                if (!adTagURL.IsSet())
                    adTagURL = h.getAdTagUrl(AdTagsVideo.Category, websiteId, DateTime.Now.AddSeconds(cacheSeconds));


                // Created only to be handed to CleanUpShortCodes; it is not added to the page
                // here.
                var VideoPlayerControl = new SyroVia.Controls.VideoPlayerJSControl();

                VideoPlayerControl.ID = "_VideoPlayerJSControl_Fake";

                // The shortcode pass runs before the gallery and ad insertions, so those steps see
                // its HTML output.
                var cleanedUp = Editorial.CleanUpShortCodes(articleItem.story, articleItem.id, "bare", websiteId, websiteItem.vod_video_player,
                    websiteItem.akamai_media_anlaytics_beacon, VideoPlayerControl, websiteItem.url, isGalleryFullpage);

                articleItem.story = cleanedUp.ArticleHTMLString;


                string articleObjectType = "Article";

                var gallery = db.GetRelated(Elsavel.Data.Gallery.Category, articleItem.id, -1).ToGallery();

                // The "[[gallery]]" marker is replaced only when it sits after position 0 and a
                // gallery exists. In every other case the replaceWith text, either the slider or
                // the placeholder comment, is appended to the end of the story, and any marker
                // stays in place.
                int replaceIndex = articleItem.story.IndexOf("[[gallery]]");
                string replaceWith = "<!-- no gallery related -->";

                if (gallery != null)
                {
                    replaceWith = "<div class='slick-slider caro in-read'>";

                    var galleryImages = db.GetRelated(Elsavel.Data.Photo.Category, gallery.id, -1).ToPhotos();

                    foreach (var i in galleryImages)
                    {
                        // Each photo becomes one img inside the slider; an empty photo list leaves
                        // an empty slider div.
                        replaceWith += "<div><img src=\"{0}\" alt=\"\"></div>".Plug(i.hero_image_url);
                    }

                    replaceWith += "</div>";
                }


                if (replaceIndex > 0 && replaceWith != "<!-- no gallery related -->")
                {
                    articleItem.story = articleItem.story.Replace("[[gallery]]", replaceWith);
                }
                else if (replaceWith != "")
                {
                    articleItem.story = articleItem.story + replaceWith;
                }

                // ADD TEADS in to 2nd paragraph
                string myTeads = @"<div id='teads'>
                                            <script type='text/javascript'>
                                                 googletag.cmd.push(function() { googletag.display('teads'); });
                                            </script>
                                        </div>";


                // The first "</p>" is cut out and the ad block goes in its place, so the closing
                // tag itself is not kept; a "</p>" at position 0, or none at all, leaves the story
                // unchanged.
                int teadIndex = articleItem.story.IndexOf("</p>");
                if (teadIndex > 0)
                {
                    var frt = articleItem.story.Substring(0, teadIndex);
                    var rst = articleItem.story.Substring(teadIndex + 4);

                    articleItem.story = frt + myTeads + rst;
                }

                // ADD reveal in to 4th paragraph
                string revealTag = @"<div id='reveal'>
                                            <script type='text/javascript'>
                                                googletag.cmd.push(function () { googletag.display('reveal'); });
                                            </script>
                                        </div><br>";

                // Counting runs on the story as already changed: with one "</p>" removed above,
                // the 4th remaining one is the story's original 5th. Fewer than 4 leaves the story
                // unchanged.
                int revealIndex = IndexOfOccurence(articleItem.story, "</p>", 4);
                if (revealIndex > 0)
                {
                    var frt = articleItem.story.Substring(0, revealIndex);
                    var rst = articleItem.story.Substring(revealIndex + 4);

                    articleItem.story = frt + revealTag + rst;
                }

                // ADD rightb in to 6th paragraph
                string RightB = @"<div id = 'adpos_rightB' >
                                            <script type='text/javascript'>
                                                googletag.cmd.push(function() { googletag.display('adpos_rightB'); });
                                            </script>
                                        </div><br>";

                // Two "</p>" tags have been removed by now, so the 6th remaining one is the
                // original 8th.
                int RightBIndex = IndexOfOccurence(articleItem.story, "</p>", 6);
                if (RightBIndex > 0)
                {
                    var frt = articleItem.story.Substring(0, RightBIndex);
                    var rst = articleItem.story.Substring(RightBIndex + 4);

                    articleItem.story = frt + RightB + rst;
                }

                // The check finds any "<blockquote" after position 0, but only bare "<blockquote>"
                // tags are rewritten; tags with attributes are left as they are.
                int blockQuoteIndex = articleItem.story.IndexOf("<blockquote");
                if (blockQuoteIndex > 0)
                {
                    articleItem.story = articleItem.story.Replace("<blockquote>", "<blockquote class='lg-pull-quote'><div class='pull-quote-inner'><span>");
                    articleItem.story = articleItem.story.Replace("</blockquote>", "</span></div></blockquote>");
                }

                // The parent website's name is found by matching the domain column against
                // parent_website; the first matching row wins.
                if (!string.IsNullOrEmpty(articleItem.parent_website) && !string.IsNullOrEmpty(articleItem.parent_website_url))
                {
                    DataTable dt = db.Sproc("CompassDropdown_GetlistOfParentWebsites").GetTable();

                    string parent_website = "";

                    foreach (DataRow row in dt.Rows)
                    {
                        if (row["domain"].ToString() == articleItem.parent_website)
                        {
                            parent_website = row["name"].ToString().Replace("&#39;", "'");
                            break;
                        }
                    }
                }
                // Magazine sites switch on the three extra sections of the global magazine footer
                // when that control exists.
                if (websiteItem.website_type.ToLowerInvariant() == "magazine")
                {
                    SyroVia.Controls.FooterMagazineGlobal ftrMagGlobal = (SyroVia.Controls.FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", Page);
                    if (ftrMagGlobal != null)
                    {
                        ftrMagGlobal.ShowOtherMagazines = true;
                        ftrMagGlobal.ShowSpecialInterestMagazines = true;
                        ftrMagGlobal.ShowMagIssuePromo = true;
                    }
                }

            }

        }
        /// <summary>
        /// Returns the index of the occurence-th match, or -1 when there are fewer. Searching
        /// starts at index + 1, so a match at position 0 is never counted. For example, with s =
        /// "&lt;p&gt;a&lt;/p&gt;&lt;p&gt;b&lt;/p&gt;" and occurence 2, the first search finds 4,
        /// the next search from 5 finds 12, and 12 is returned.
        /// </summary>
        private int IndexOfOccurence(string s, string match, int occurence)
        {
            int i = 1;
            int index = 0;
            while (i <= occurence && (index = s.IndexOf(match, index + 1)) != -1)
            {
                if (i == occurence)
                    return index;

                i++;
            }
            return -1;
        }


    }
}
