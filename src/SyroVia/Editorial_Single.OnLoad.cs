/*
 * Builds the single-article page on its first request. It resolves the article id, sends moved or
 * unknown URLs away, loads the article and its related content, and sets page fields, meta tags
 * and control visibility by the site's website_type. The story HTML is then rewritten in sequence:
 * shortcodes and video are cleaned, auto links added, stories from other sites truncated with a
 * read-more link, and ads, pull quotes, a gallery and a listing promo inserted. The listing page
 * lp and the content types resolved midway drive ad tags, analytics groups, menus and ad
 * placement, so the steps must keep their order. Exceptions are logged, and the page renders with
 * whatever was set before the failure.
 */
using System;
using System.Web;
using Elsavel.Data;
using Elsavel;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI;
using SyroVia.Web;
using SyroVia.Controls;
using System.Web.UI.HtmlControls;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace SyroVia
{
    public partial class Editorial_Single : BasePage
    {
        /// <summary>
        /// All of the setup runs only on a first request; base.OnLoad sits inside the IsPostBack
        /// check too, so a postback skips the base page's load logic as well as everything below.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Everything below is skipped on postback, so values set here (fields, control text,
            // visibility) are only produced for the initial GET of the article.
            if (!Page.IsPostBack)
            {
                // Reset before the try block so the flag is 0 even when an early step throws; only
                // the breadcrumb block near the end sets it to 1, when the parent URL does not
                // contain the origin site's url.
                is_External_canonical = 0;
                try
                {
                    // The base page's load logic runs inside the try, so a failure there is logged
                    // by the same handler at the bottom instead of escaping the page.
                    base.OnLoad(e);
                    // The script video player starts hidden; the podcast branch hides it again,
                    // and the magazine ad placement block turns it back on only when it inserts
                    // the pop-out video markup.
                    VideoPlayerJSControl1.Visible = false;

                    // isSponsored stays 0 unless an active sponsor with a positive ID is found
                    // further down; the magazine video slot decision reads it.
                    isSponsored = 0;
                    // Default layout class strings written into the page markup; artcileCss4 is
                    // replaced only for paginated full-page galleries on non-portal sites.
                    articleCSS = "col-xs-12 col-sm last-xs side-bar related-articles is-sidebar is-mobile-pager";
                    articleCss2 = "col-xs-12 col-sm";
                    articleCss3 = "col-xs-12 col-sm-1 last-xs first-sm side-bar is-sidebar";
                    artcileCss4 = "content col-xs-12 col-sm-11";
                    // Computed once and reused by every not-found exit below: redirect mismatch on
                    // network pages, missing or failed article, magazine article without a site
                    // content type, and listing lookups that return nothing.
                    string transfer_url = helper.GetRedirect404Path();
                    // The route value "id" wins; ToInt(0) turns a missing or non-numeric route
                    // value into 0, which sends the code to the query string next.
                    articleId = (Page.RouteData.Values["id"]).ToInt(0);
                    // Convert.ToInt32 returns 0 for a null string, so a request with neither route
                    // id nor "article-id" keeps articleId at 0; a non-numeric query value throws
                    // FormatException and lands in the catch. Example:
                    // /editorial_single.aspx?article-id=123 with no route id gives 123.
                    if (articleId == 0) articleId = System.Convert.ToInt32(Request.QueryString["article-id"]);

                    // Null when the "showList" parameter is absent; only the exact string "false"
                    // later hides article_list_left.
                    showArticleListLeft = Request.QueryString["showList"].ToStringOrNull();
                    string _url = "";

                    // With no article id, or on a "network" site, the redirect check runs with id
                    // 0, and any different non-empty result is treated as not found and
                    // transferred to the 404 path rather than redirected.
                    if (articleId == 0 || (website.website_type.ToLowerInvariant() == "network"))
                    {
                        // CheckForRedirect receives the current path and query; returning the same
                        // path, null or "" means the URL is already the right one.
                        _url = CheckForRedirect(Request.Url.PathAndQuery, 0, 0, "", websiteID);
                        if (_url != null && _url != "" && _url != Request.Url.PathAndQuery)
                        {
                            // Server.Transfer hands the request to the 404 path and ends the
                            // current response, so nothing after it runs for this request.
                            Server.Transfer(transfer_url);
                        }
                    }
                    else
                    {

                        // With a real id on a non-network site, a different result from
                        // CheckForRedirect becomes a browser redirect to that URL, for example an
                        // old path being sent to the article's current path.
                        _url = CheckForRedirect(Request.Url.PathAndQuery, articleId, 0, "", websiteID);
                        if (_url != null && _url != "" && _url != Request.Url.PathAndQuery)
                        {
                            // Response.Redirect with one argument ends the response, so the
                            // article is not built when the URL has moved.
                            Response.Redirect(_url);
                        }
                    }

                    //BUILD SOME VARIABlES
                    referralURL = Request.Url.PathAndQuery;
 
                    // take is the listing page size; page comes from the "page" query value, with
                    // ToInt(1) mapping a missing or invalid value to 1, and both feed the listing
                    // cache keys built below.
                    take = listingPageTake;
                    // Example: ?page=3 gives 3, ?page=abc gives 1; the value is used in every
                    // "/listing/{id}/{page}/{take}" cache key in this method.
                    page = Request.QueryString["page"].ToInt(1);
                    
                    // Public output caching for cacheSeconds from now; the Last-Modified header is
                    // added once the article is loaded.
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds));
                    // Public cacheability allows shared caches to store the rendered article;
                    // anything per-visitor set on this page is cached with it.
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    // With SetValidUntilExpires(true), the ASP.NET output cache ignores client
                    // Cache-Control headers that would invalidate the entry, so the page stays
                    // cached until the expiry above.
                    Response.Cache.SetValidUntilExpires(true);
                    ((dynamic)Master).HasPlayer = false;

                    //set website and other blocks
                    if (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
                        // Loaded for both magazine types; it is the source for the premium
                        // subscribe promo, the shuffled video playlist, recommended articles and
                        // the subscribe promo further down, which are read only on those site
                        // types.
                        magazineHomePage = GetMagazineHomePageFromCache(cacheKeyHomePage, website.magazine_homepage.id, website.id);
                        // The newsletter sign-up link points at the magazine home page's friendly
                        // URL.
                        newslettersignupurl = magazineHomePage.friendly_url;
                    }

                    // Portal sites load the portal home page, whose trending and recommended lists
                    // are read in the portal block near the end, and hide the fixed ad footer.
                    if (website.website_type.ToLowerInvariant() == "portal" )
                    {
                        // The same cacheKeyHomePage key is used for the magazine and portal home
                        // pages; a site has one website_type, so only one of the two loads runs.
                        portalHomePage = GetPortalHomePageFromCache(cacheKeyHomePage, website.portal_homepage.id , website.id);
                        // The footer is found by ID anywhere in the page; when it is missing, the
                        // fixed ad footer simply stays as it is.
                        var foot = (SyroVia.Controls.Footer)(Extensions.FindControlInControl("FooterNavigation", this.Page));
                        if ( foot != null )
                        {
                            // fixedadfooter is looked up inside the footer control itself, not the
                            // whole page, so a control with that ID elsewhere is not affected.
                            var ctl = foot.FindControl("fixedadfooter");
                            if ( ctl != null ) ctl.Visible = false;
                        }
                    }
                    
                    //shows the magazine footer on magazine websites
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        // Plain magazine sites switch on all three footer promos; premium magazine
                        // sites switch the same three off in the next block.
                        var mfg = (SyroVia.Controls.FooterMagazineGlobal)(Extensions.FindControlInControl("FooterMagazineGlobal", this.Page));
                        if ( mfg != null)
                        {
                            // The three flags are set together so the global magazine footer shows
                            // its full set of cross-promotions on magazine sites.
                            mfg.ShowOtherMagazines = true;
                            mfg.ShowSpecialInterestMagazines = true;
                            mfg.ShowMagIssuePromo = true;
                        }
                    }
                    
                    // Premium magazine sites get a benefits link, a reduced global footer and no
                    // fixed ad footer.
                    if (website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
                        // Get the benefits page 
                        var gsBenefits = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "BenefitsPageID".ToUpper());
                        // Keys are matched case-insensitively by upper-casing both sides; without
                        // a BenefitsPageID setting the link becomes the fragment
                        // "#needsGroupSetting_BenefitsPageID" instead of a page URL.
                        benefitsPageURL = (gsBenefits == null ? "#needsGroupSetting_BenefitsPageID" : gsBenefits.Value.ToString());
                        
                        // The same global footer the magazine branch enables is turned off here,
                        // so premium pages show none of those promos.
                        var mfg = (SyroVia.Controls.FooterMagazineGlobal)(Extensions.FindControlInControl("FooterMagazineGlobal", this.Page));
                        if (mfg != null)
                        {
                            // All three promo flags are cleared together, the mirror image of the
                            // plain magazine branch.
                            mfg.ShowOtherMagazines = false;
                            mfg.ShowSpecialInterestMagazines = false;
                            mfg.ShowMagIssuePromo = false;
                        }

                        // Hides the fixed ad footer exactly as the portal branch does, using a
                        // separate lookup of the same footer control.
                        var fcmp = (SyroVia.Controls.Footer)(Extensions.FindControlInControl("FooterNavigation", this.Page));
                        if (fcmp != null)
                        { 
                            // The lookup is scoped to the footer control, so only its own
                            // fixedadfooter child is hidden.
                            var ctl = fcmp.FindControl("fixedadfooter"); 
                            if (ctl != null ) ctl.Visible = false;
                        }
                    }
                    
                    // On every site type the three sticky footer literals (network, magazine,
                    // micro) are hidden; a missing footer or literal is skipped.
                    var footer = (SyroVia.Controls.Footer)(Extensions.FindControlInControl("FooterNavigation", this.Page));
                    
                    if (footer != null )
                    {
                        // Each literal is found by ID inside the footer and hidden only when
                        // present.
                        var stickyfootercontrol = (Literal)(Extensions.FindControlInControl("stickyfooternet", footer));
                        if (stickyfootercontrol != null ) stickyfootercontrol.Visible = false;
                        // The variable is reused for the second literal; each lookup is
                        // null-checked on its own.
                        stickyfootercontrol = (Literal)(Extensions.FindControlInControl("stickyfootermag", footer));
                        if (stickyfootercontrol != null ) stickyfootercontrol.Visible = false;
                        // Third and last sticky footer literal; after this block none of the three
                        // renders.
                        stickyfootercontrol = (Literal)(Extensions.FindControlInControl("stickyfootermicro", footer));
                        if (stickyfootercontrol != null ) stickyfootercontrol.Visible = false;
                    }
                    // _website, websiteUrl and hostUrl copy values from website for use by the
                    // markup and later helpers.
                    _website = website;
                    // websiteUrl is the starting value of the utm_source in the read-more link
                    // built for truncated stories, except on portals.
                    websiteUrl = website.url;
                    // hostUrl joins the configured scheme with the request's host, for example
                    // "https" + "://" + the host name of this request.
                    hostUrl = (http_or_https + "://" + Request.Url.Host);
                    // A new controller per request; GetById returns the article, or null or a
                    // record whose cms_name is "FAILED", which the check below sends to the 404
                    // path.
                    SyroVia.Web.ArticleController articleController = new ArticleController();

                    // Get The Article
                    articleItem = articleController.GetById(articleId);

                    //is iframeV9 enabled on this website
                    grpCacheKey = "GroupSettings" + websiteID;
                    // Settings are read under the key "GroupSettings" plus the website id into
                    // _gsList, a list separate from groupSettings; the iframe flag here and
                    // recommend_article_in_story later come from it.
                    _gsList = GetGroupSettings(grpCacheKey);
                    // Case-insensitive key lookup; FirstOrDefault gives null when the setting does
                    // not exist.
                    GroupSetting gsMPRedirect = _gsList.FirstOrDefault(f => f.Key.ToUpper() == ("use-iframev9-video-player".ToUpper()));
                    // Only the exact value "on" enables the iframe player; showVideoIframe then
                    // decides between iframe and script players in the video and magazine ad
                    // blocks.
                    if (gsMPRedirect.IsSet() && gsMPRedirect.Value == "on")
                    {
                        // Once true, the magazine pop-out slot uses the iframe markup and the
                        // script player branches are skipped.
                        showVideoIframe = true;
                    }

                    // A null article or one whose cms_name is "FAILED" is treated as not found;
                    // the transfer ends the request before any field of articleItem is read.
                    if (articleItem == null || articleItem.cms_name == "FAILED")
                    {
                        // Same 404 path as the other not-found exits, computed at the top.
                        Server.Transfer(transfer_url);
                    }

                    // Sets Last-Modified from the article's modify date, so cached copies and
                    // conditional requests track edits to the article.
                    Response.Cache.SetLastModified(articleItem.modifydate); // need to put the last modified date on every page

                    // is_premium is nullable; a null means free. Convert.ToBoolean maps any
                    // nonzero number to true, so 1 gives premium and 0 gives free.
                    if (articleItem.is_premium != null)
                        articleIsPremium = Convert.ToBoolean(articleItem.is_premium);
                    else
                        articleIsPremium = false;

                    // The master page's premiumClass literal, when present, gets class='premium'
                    // or class='free'; articleIsFree is always the opposite of articleIsPremium.
                    Literal premium_class = (Literal)Master.FindControl("premiumClass");
                    // Example: is_premium 1 gives class='premium' and articleIsFree false; a null
                    // is_premium gives class='free' and articleIsFree true.
                    if (articleIsPremium)
                    {
                        // The literal may not exist on every master layout, so it is null-checked
                        // before writing.
                        if (premium_class != null)
                            premium_class.Text = "class='premium'";

                        // articleIsFree is kept in step with the premium flag for markup that
                        // reads the free state directly.
                        articleIsFree = false;
                    }
                    else
                    {
                        // Same null check for the free case; the attribute text differs only in
                        // its class value.
                        if (premium_class != null)
                            premium_class.Text = "class='free'";

                        // Non-premium articles are marked free for the markup.
                        articleIsFree = true;
                    }

                    // Premium magazine sites take their subscribe promo HTML from the magazine
                    // home page, with the {{referralURL}} token replaced by this request's path
                    // and query.
                    if (website.website_type.ToLowerInvariant() == "magazinepremium")
                    {
                        //<PremiumSubscribe>
                        if (magazineHomePage.Go_Premium_Subscribe_Promo != null)
                            PromoStory = magazineHomePage.Go_Premium_Subscribe_Promo.html.Replace("{{referralURL}}", referralURL);
                        //</PremiumSubscribe>
                    }

                    // A null amount becomes "" so the Contains check is safe, and dollar signs are
                    // removed: "$29.99" becomes "29.99".
                    yearly_subscription = website.yearly_subscription_amount;
                    if (yearly_subscription == null) yearly_subscription = "";
                    // Only "$" is stripped; other currency text or spaces stay in the value.
                    if (yearly_subscription.Contains("$"))
                    {
                        // Replace removes every "$" in the string, not just a leading one.
                        yearly_subscription = yearly_subscription.Replace("$", "");
                    }

                    ///<ArticleContent>************************************************/
                    List<int> artcilecontents = new List<int>();
                    // Finds the first of the article's content type ids that also appears in this
                    // site's article_content_types; the loop stops at the first match.
                    artcilecontents = h.GetArticleContentTypes(articleId);
                    // The site's own content type list; an id present on the article but not here
                    // counts as not belonging to this site.
                    List<ArticleContentType> websiteActList = new List<ArticleContentType>();
                    websiteActList = website.article_content_types;
                    // act starts as an empty instance. After the loop it is that instance when the
                    // article has no content types, null when it has some but none match this
                    // site, or the first matching type.
                    ArticleContentType act = new ArticleContentType();
                    // Example: article types [5, 9] with site types [9] gives act = type 9;
                    // article types [5] gives null; an empty list leaves the empty instance.
                    foreach (int actID in artcilecontents)
                    {
                        // List.Find returns null when no element matches, which is what lets act
                        // become null here.
                        act = websiteActList.Find(a => a.id == actID);
                        if (act != null)
                        {
                            // Stops at the first match, so order of the related ids decides which
                            // type act holds.
                            break;
                        }
                    }

                    // Magazine sites send an article to the 404 path only when act is null,
                    // meaning the article has content types and none belong to this site; an
                    // article with no content types passes.
                    if ( (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "magazinepremium") && act == null)
                    {
                        // Transfer ends the request, so the article is not rendered on a magazine
                        // site it does not belong to.
                        Server.Transfer(transfer_url);
                    }

                    // Ad tags related to the article replace its ad_tag_list only when at least
                    // one is returned; the ad selection below reads that list before it is reset
                    // to the site defaults.
                    var av = new AdTagDisplayService();
                    List<AdTagsDisplay> adv;
                    // Keyed by article id; an empty or null result leaves ad_tag_list as loaded
                    // with the article.
                    adv = av.GetAdTagsRelatedToContent(articleId);
                    // The null and count checks keep an empty lookup from wiping tags the article
                    // already had.
                    if (adv != null && adv.Count > 0)
                    {
                        // These tags take priority over listing page and site defaults in the ad
                        // tag selection further down.
                        articleItem.ad_tag_list = adv;
                    }

                    //DFP ID>
                    websiteName = website.display_name_headline;
                    ///<END>************************************************/

                    ///<META>********************************************/

                    //<METAPhoto>
                    //get the hero photo
                    hero_photo.EnableViewState = false;
                    // photoUrl is filled only when the hero photo is loaded in this block; it
                    // feeds the meta photo URL and the large image preview check.
                    String photoUrl = "";
                    // Only an article without a hero photo loads one from its related Photo item;
                    // an article that already has one keeps it and leaves photoUrl empty.
                    if (articleItem.hero_photo == null)
                    {
                        // GetRelated with -1 fetches the article's related photo; ToPhoto may
                        // return null, which is assigned to hero_photo before the check below.
                        Elsavel.Data.Photo photo = DataTableExtensionsPhoto.ToPhoto(db.GetRelated(Elsavel.Data.Photo.Category, articleItem.id, -1));
                        // hero_photo is overwritten even with null, so later checks of
                        // articleItem.hero_photo see what this lookup returned.
                        articleItem.hero_photo = photo;

                        // A null photo and a photo with id 0 or less both hide the hero image,
                        // through the two else branches.
                        if (photo != null)
                        {
                            // Only a positive id counts as a real photo; the URL and caption are
                            // normalized before use.
                            if (photo.id > 0)
                            {
                                // Assigned again so the normalization below works on the stored
                                // hero photo.
                                articleItem.hero_photo = photo;
                                //some articles still embed http image urls
                                articleItem.hero_photo.hero_image_url = ReplaceEmbeddedImageURLS(articleItem.hero_photo.hero_image_url, website.url);
                                // ReplaceHttpWithSlashSlash is applied after the embedded URL
                                // rewrite; the result is stored and also copied into photoUrl.
                                articleItem.hero_photo.hero_image_url = articleItem.hero_photo.hero_image_url.ReplaceHttpWithSlashSlash();
                                // The caption is stripped of editor markup and normalized; an
                                // empty result hides the figcaption below.
                                articleItem.hero_photo.story = StringExtensions.StripCuteEditor(articleItem.hero_photo.story).ToNonSpecialCharacters();
                                // photoUrl receives the normalized URL, which the meta tags and
                                // the breadcrumb block use.
                                photoUrl = articleItem.hero_photo.hero_image_url.ReplaceHttpWithSlashSlash();
                                // A blank caption after stripping hides the caption element so no
                                // empty figcaption renders.
                                if (articleItem.hero_photo.story.Trim() == "")
                                {
                                    // Only the caption is hidden here; the image itself stays
                                    // visible.
                                    figcaption.Visible = false;
                                }
                                // If the story already contains the hero image URL within its
                                // first 500 characters, the hero is hidden so the image is not
                                // shown twice. Example: the URL found at index 120 hides it; at
                                // index 0 or 800 it stays.
                                if (articleItem.story.IndexOf(articleItem.hero_photo.hero_image_url) > 0 && articleItem.story.IndexOf(articleItem.hero_photo.hero_image_url) < 500)
                                {
                                    // The match is on the exact normalized URL, so the same image
                                    // referenced in another form does not hide the hero.
                                    hero_photo.Visible = false;
                                }
                                // For this single website id, any img tag in the first 500
                                // characters hides the hero, whichever image it is.
                                if (website.id == 325957)
                                {
                                    // Non-greedy match from "<img" to the first "src"; "." does
                                    // not cross line breaks, so an img tag whose src is on a later
                                    // line does not match.
                                    var regex = new Regex("<img.*?src");
                                    // Math.Min keeps Substring in range for stories shorter than
                                    // 500 characters.
                                    var match = regex.Match(articleItem.story.Substring(0, Math.Min(articleItem.story.Length, 500)));
                                    if (match.Success)
                                    {
                                        // Hides the hero even when the inline image is a different
                                        // picture.
                                        hero_photo.Visible = false;
                                    }
                                }
                            }
                            else
                            {
                                // A related photo with a non-positive id is treated as no photo.
                                hero_photo.Visible = false;
                            }
                        }
                        else
                        {
                            // No related photo at all; the hero area is hidden.
                            hero_photo.Visible = false;
                        }
                    }

                    // The overlay class is added only when the hero is still visible, exists, and
                    // has add_overlay equal to 1.
                    if (hero_photo.Visible && (articleItem.hero_photo != null) && (articleItem.hero_photo.add_overlay == 1))
                    {
                        // The leading space lets the value be appended to an existing class
                        // attribute in the markup.
                        heroPhotoOverlayClass = " image-overlay";
                    }
                    //</METAPhoto>

                    //<METAPodCast>
                    if (articleItem.podcast_audio == null)
                    {
                        // When the article has no podcast yet, its related PodCast item is loaded;
                        // a positive id switches the page to the top audio player and hides both
                        // video players.
                        PodCast pod = DataTableExtensionsPodCast.ToPodCast(db.GetRelated(Elsavel.Data.PodCast.Category, articleItem.id, -1));
                        // A null result and an id of 0 or less both hide the podcast player.
                        if (pod != null)
                        {
                            // Only a real podcast configures the audio player; later magazine
                            // video logic checks podcastplayer.Visible and skips the pop-out
                            // player when it is shown.
                            if (pod.id > 0)
                            {
                                // Stored on the article so other consumers of articleItem see the
                                // podcast.
                                articleItem.podcast_audio = pod;
                                // podcastplayer visibility is read later to decide whether the
                                // default magazine pop-out video may appear.
                                podcastplayer.Visible = true;
                                AudioPlayerTop.Visible = true;
                                // The audio player gets the media URL, title, poster image and the
                                // site's analytics beacon.
                                AudioPlayerTop.audio_url = pod.media_url;
                                AudioPlayerTop.audio_title = pod.display_name_headline;
                                AudioPlayerTop.audio_poster = pod.hero_image_url;
                                // The beacon comes from the website settings, the same value
                                // passed to the video helpers.
                                AudioPlayerTop.mediaAnalyticsBeacon = website.akamai_media_anlaytics_beacon;
                                ((dynamic)Master).HasPlayer = true;
                                // The top video player is hidden so the audio player is the only
                                // top player.
                                VideoPlayerTop.Visible = false;
                                // The script video player is hidden too; the magazine ad block can
                                // still turn it on later.
                                VideoPlayerJSControl1.Visible = false;
                            }
                            else
                            {
                                // A non-positive podcast id hides the podcast area.
                                podcastplayer.Visible = false;
                            }
                        }
                        else
                        {
                            // No related podcast at all hides the podcast area.
                            podcastplayer.Visible = false;
                        }
                    }
                    //< / METAPodCast>

                    //<METAKeywords>
                    if (articleItem.keywords.IsSet()) metaTags.Keywords = articleItem.keywords;
                    //<METAKeywords>

                    //<METATemplate>
                    metaTags.Template = StringExtensions.Plug("/editorial_single.aspx?article-id={0}", articleId);
                    //< / METATemplate>

                    //<METACanonicalURL>
                    string staticlink = FormatEditorialLink(articleItem);
                    metaTags.CanonicalURL = http_or_https + StringExtensions.Plug("://{0}{1}", website.url, staticlink);
                    //< / METACanonicalURL>

                    //<METAURL>
                    metaTags.URL = metaTags.CanonicalURL;
                    //< / METAURL>

                    //<METADescription>
                    metaTags.Description = articleItem.meta_description.ToNonSpecialCharacters();
                    //</METADescription>

                    //<METAMetaTeaser>
                    metaTags.Teaser = (articleItem.teaser.ToLowerInvariant() == articleItem.meta_title.ToLowerInvariant() ? "" : articleItem.teaser.ToNonSpecialCharacters());
                    //</METAMetaTeaser>

                    //<METATitle>
                    metaTags.Title = articleItem.meta_title.ToNonSpecialCharacters();
                    //</METATitle>

                    //<METAPhotoURL>
                    metaTags.PhotoURL = photoUrl.ReplaceHttpWithSlashSlash();

                    //APPLY DISPLAY MAX IMAGE PREVIEW TO TIMES SQUARE IMAGES ONLY
                    if (photoUrl != null && photoUrl.Length > 0 && Path.GetFileName(photoUrl).Contains(maxImagePreviewMatchValue))
                    {
                        // Set only when a hero photo was loaded above, since photoUrl is otherwise
                        // empty, and its file name contains maxImagePreviewMatchValue.
                        metaTags.DisplayMaxImagePreview = true;
                    }

                    //<METAPhotoURL>

                    //<METAStartPublishDate>
                    metaTags.StartPublishDate = articleItem.startpublishdate.ToString("yyyy-MM-ddTHH:mm:ss");
                    //</METAStartPublishDate>

                    //<METAModifyDate>
                    metaTags.ModifyDate = articleItem.modifydate.ToString("yyyy-MM-ddTHH:mm:ss");
                    //</METAModifyDate>

                    //<METAContentType>
                    metaTags.ContentType = "Article";
                    // OGType stays "article", while ContentType becomes "Video" further down when
                    // a related video exists.
                    metaTags.OGType = "article";
                    //</METAContentType>

                    //<DisplayNoIndex>
                    if (articleItem.website != websiteID)
                        metaTags.DisplayNoIndex = true;
                    else
                        metaTags.DisplayNoIndex = false;
                    //</DisplayNoIndex>

                    //<DisplayStrucuredData>
                    metaTags.DisplayStrucuredData = true;
                    //</DisplayStrucuredData>

                    //<ContentIsPremium>
                    metaTags.ContentIsPremium = articleIsPremium.ToString();
                    //</ContentIsPremium>

                    //<Author>
                    if (articleItem.byline != null && articleItem.byline != "")
                    {
                        // Author is set only for a non-empty byline, so an empty byline leaves any
                        // earlier value in place.
                        metaTags.Author = articleItem.byline;
                    }
                    //</Author>

                    //<AMP>
                    if (articleItem.display_posted_date == 0)
                        metaTags.ShowDate = false;
                    else
                        metaTags.ShowDate = true;

                    // AMP is offered only when use_amp_pages is "on" and the story has no "<table
                    // " with a space, so a bare "<table>" does not block it.
                    ampgroupsetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "use_amp_pages".ToUpper());

                    // The AMP link is scheme + "://" + site url + "/ampeditorial/{friendly}/{id}";
                    // the same rule is repeated when meta tags are rebuilt for breadcrumbs and
                    // partial stories.
                    if (ampgroupsetting != null && ampgroupsetting.Value == "on" && articleItem.story.IndexOf("<table ") < 0)
                        metaTags.ampLinkURL = http_or_https + StringExtensions.Plug("://{0}{1}", website.url, StringExtensions.Plug("/ampeditorial/{0}/{1}", h.CleanUpFriendlyURL(articleItem.friendly_url, articleItem.link_headline), articleItem.id));
                    else
                        metaTags.ampLinkURL = "";
                    //</AMP>

                    //</METAGeneral>
                    ((dynamic)Master).SiteMetaTags = metaTags;

                    ///<ListingPage>********************************/
                    //<MagazineListing>
                    if (showArticleListLeft == "false")
                    {
                        // Only the literal query value showList=false hides the left article list.
                        article_list_left.Visible = false;
                    }
                    ///</MagazineListing>

                    ///<ListingPage>********************************/
                    //<ListingHeadline>
                    bool use_latest_item = false;
                    // The ListingHeadline block runs only for articles owned by another website
                    // and decides use_latest_item, which later truncates the story and adds a
                    // read-more link.
                    List<ArticleContentType> act_list2 = new List<ArticleContentType>();
                    // articleItem.website is the owning site; a mismatch with websiteID means the
                    // article is shown here as a copy.
                    if (articleItem.website != websiteID)
                    {
                        // Looks up content types related to this article for this site, cached
                        // until cacheSecondsQuery seconds from now; -1 is passed as the last
                        // argument.
                        act_list2 = DataTableExtensionsArticleContentType.ToArticleContentTypes(db.GetRelatedItemsWithWebsiteCache(Elsavel.Data.ArticleContentType.Category, articleItem.id, websiteID, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1));
                        // Any related content type for this site marks the article for truncation
                        // with a read-more link.
                        if (act_list2 != null && act_list2.Count > 0)
                        {
                            // With Count above zero this is true, so use_latest_item becomes true.
                            if (act_list2.Safe().Any())
                            {
                                // use_latest_item later cuts the story and points the canonical
                                // URL to the origin site.
                                use_latest_item = true;
                            }
                            else
                            {
                                act_list2 = DataTableExtensionsArticleContentType.ToArticleContentTypes(db.GetRelatedCached(Elsavel.Data.ArticleContentType.Category, websiteID, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), 6));

                                if (act_list2 != null)
                                {
                                    if (act_list2.Safe().Any())
                                    {
                                        act = act_list2.Find(x => x.id == articleItem.article_content_type);
                                        if (act != null)
                                        {
                                            use_latest_item = true;
                                        }
                                        ArticleContentType _act = act_list2.Find(x => x.id != articleItem.article_content_type);
                                        SetLatestFromItems(_act);
                                    }
                                }
                                else
                                {
                                    //display error message
                                    main_article.Visible = false;
                                    Message.Text = "<!-- the listing page requested was from another website -->.";
                                    metaTags.DisplayNoIndex = true;
                                    ((dynamic)Master).SiteMetaTags = metaTags;
                                    Server.Transfer(transfer_url);
                                }
                            }
                        }
                        else
                        {

                            // With no related types for this site, the site's content types are
                            // loaded (6 passed as the last argument) to pick the latest items and
                            // decide truncation.
                            act_list2 = DataTableExtensionsArticleContentType.ToArticleContentTypes(db.GetRelatedCached(Elsavel.Data.ArticleContentType.Category, websiteID, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), 6));

                            // A null result is treated as a listing from another website: the
                            // article is hidden, noindexed, and the request goes to the 404 path.
                            if (act_list2 != null)
                            {
                                // An empty list skips the latest-items setup and leaves
                                // use_latest_item false.
                                if (act_list2.Safe().Any())
                                {
                                    // The article's own content type being in the site's list
                                    // marks it for truncation.
                                    ArticleContentType _act = act_list2.Find(x => x.id == articleItem.article_content_type);
                                    if (_act != null)
                                        use_latest_item = true;
                                    // The first type other than the article's own feeds
                                    // SetLatestFromItems; it is null when the list has only the
                                    // article's type.
                                    ArticleContentType _act2 = act_list2.Find(x => x.id != articleItem.article_content_type);
                                    // SetLatestFromItems is called even with null; the article's
                                    // ad tags are reset to site defaults after it near the end.
                                    SetLatestFromItems(_act2);
                                }
                            }
                            else
                            {
                                //display error message
                                main_article.Visible = false;
                                // The HTML comment message is only output if the transfer below
                                // did not run first.
                                Message.Text = "<!-- the listing page requested was from another website 2 -->.";
                                // Noindex is set and pushed to the master page before the
                                // transfer, matching the first error branch.
                                metaTags.DisplayNoIndex = true;
                                ((dynamic)Master).SiteMetaTags = metaTags;
                                // Transfer ends the request, so the rest of the page is not built.
                                Server.Transfer(transfer_url);
                            }
                        }
                    }
                    //</ListingHeadline>

                    //<MagPremiumContentContainer>
                    if ((website.website_type.ToLowerInvariant() == "magazinepremium"))
                    {

                        // Premium magazine pages show only the premium content container; the
                        // magazine, microsite, portal and recommendation sections are all hidden.
                        mag_premium_content_container.Visible = true;
                        // Hiding magazine_content here keeps the regular magazine layout from
                        // rendering beside the premium container.
                        magazine_content.Visible = false;
                        micrositepromo_content.Visible = false;
                        // Recommendation and trending sections are off for premium sites
                        // regardless of later data loads.
                        recommendedArticlesSection.Visible = false;
                        trendingArticlesSection.Visible = false;
                        moreSectionArticles.Visible = false;
                        // Portal-only controls are hidden too, so no portal widgets render on
                        // premium pages.
                        portalcontent.Visible = false;
                        RecommendedArticlesPortal.Visible = false;
                        TrendingVideos.Visible = false;
                        TrendingArticlesByGenre.Visible = false;
                        // The subscribe magazine control is hidden; the portal block, which can
                        // show it, does not run on premium sites.
                        SubscribeMagazineControl.Visible = false;
                    }
                    //</MagPremiumContentContainer>

                    //<MicroContentContainer>
                    if (website.website_type.ToLowerInvariant() == "microsite" )
                    {
                        // Microsite pages switch to the microsite promo content and hide the
                        // magazine, portal and recommendation sections.
                        magazine_content.Visible = false;
                        // micrositepromo_content is filled with the first four listing articles in
                        // the microsite block near the end.
                        micrositepromo_content.Visible = true;
                        recommendedArticlesSection.Visible = false;
                        trendingArticlesSection.Visible = false;
                        moreSectionArticles.Visible = false;
                        portalcontent.Visible = false;
                        // Portal-only controls are hidden on microsites.
                        RecommendedArticlesPortal.Visible = false;
                        TrendingVideos.Visible = false;
                        TrendingArticlesByGenre.Visible = false;
                        // Subscription carousel is hidden on microsites.
                        SubscribeMagazineControl.Visible = false;
                    }
                    //</MicroContentContainer>

                    //<PortalContentContainer>
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        // Portal pages hide magazine and microsite sections, breadcrumbs and
                        // tertiary menu, and show the portal content and its three portal widgets.
                        magazine_content.Visible = false;
                        recommendedArticlesSection.Visible = false;
                        trendingArticlesSection.Visible = false;
                        moreSectionArticles.Visible = false;
                        micrositepromo_content.Visible = false;
                        // The breadcrumb and tertiary menu controls are hidden even though the
                        // menu block below may still assign them data.
                        SubMenuBreadcrumb1.Visible = false;
                        TertiaryMenuControl1.Visible = false;
                        ArticleListingControlMicrositePromo.Visible = false;
                        // portalcontent holds the portal layout; the widgets below are filled in
                        // the portal block near the end.
                        portalcontent.Visible = true;
                        RecommendedArticlesPortal.Visible = true;
                        TrendingVideos.Visible = true;
                        // TrendingArticlesByGenre is hidden again there when the site has no
                        // genres.
                        TrendingArticlesByGenre.Visible = true;
                    }
                    //</PortalContentContainer>


                    //<WEBSITE>************************/
                    THE_website = DataTableExtensionsWebsite.ToWebsite(db.Get(websiteID));
                    // The website record is re-read from the database by websiteID; microsites
                    // hide the get-magazine section and mid ad.
                    if (THE_website.website_type.ToLowerInvariant() == "microsite")
                    {
                        // getmagazineSection and mid_ad are hidden by several later branches as
                        // well, for magazine and cross-site articles.
                        getmagazineSection.Visible = false;
                        mid_ad.Visible = false;
                    }
                    //</WEBSITE>***********************/

                    //<GeneralSetup>
                    //Article Headline Template
                    
                    BylineandPostedDate.Text = FormatByline(articleItem);
                    // The byline and posted date HTML is built once and copied into each layout's
                    // literal, so all variants show the same text.
                    BylineandPostedDate2.Text = BylineandPostedDate.Text;
                    BylineandPostedDateMicrosite.Text = BylineandPostedDate.Text;
                    BylineandPostedDatePortal.Text = BylineandPostedDate.Text;

                    // The premium layout has two byline spots, both fed from the same text.
                    BylineandPostedDatePremium.Text = BylineandPostedDate.Text;
                    BylineandPostedDatePremium2.Text = BylineandPostedDate.Text;

                    // ListingTitle is reset here and set near the end from the sub content type,
                    // or the content type when there is no sub type.
                    ListingTitle = "";
                    // Content type and sub content type are looked up in the site's lists by the
                    // article's ids; a type not on this site gives null.
                    Elsavel.Data.ArticleContentType reacontenttype = articleContentTypes.Find(x => x.id == articleItem.article_content_type);
                    // A null sub type sends the listing lookup to the content type branch below.
                    Elsavel.Data.ArticleSubContentType reasubcontenttype = articleSubContentTypes.Find(x => x.id == articleItem.article_sub_content_type);
                    // The topic starts as an empty instance so later checks never meet null; the
                    // first topic in the article's list replaces it.
                    Elsavel.Data.ArticleSubContentTypeTopic reasontopic = new Elsavel.Data.ArticleSubContentTypeTopic();
                    if (articleItem.article_contenttype_topic_list != null && articleItem.article_contenttype_topic_list.Count > 0)
                    {
                        // Only the first topic is used; it overrides the second content group in
                        // analytics.
                        reasontopic = articleItem.article_contenttype_topic_list[0];
                    }
                        

                    // The media type is looked up by the article's media type id in the site's
                    // list; null when absent.
                    Elsavel.Data.ArticleMediaType reamediatype = articleMediaTypes.Find(x => x.id == articleItem.article_media_type);

                    // Reset per request; set true only for the gallery media type.
                    isGalleryFullpage = false;

                    //GROUP FOR CONTENT TYPES
                    //articlesubcontenttyp > articlecontenttype > section
                    if (reamediatype != null)
                    {
                        // Case-insensitive compare against "gallery"; full-page galleries later
                        // paginate one photo per page on non-portal sites.
                        if (reamediatype.display_name_headline.ToLower() == "gallery")
                        {
                            isGalleryFullpage = true;
                        }

                    }


                    // lp starts as an empty instance, so later code reads lp.id and its lists
                    // without a null check when no listing page is found.
                    Elsavel.Data.ListingPage lp = new ListingPage();
                    // mainMenuId holds the listing page id resolved below; it also feeds the
                    // listing cache keys and the recommended articles container.
                    int mainMenuId = 0;
                    if (reasubcontenttype != null)
                    {
                        // The sub type's listing page is loaded with a long cache; without a
                        // listing page, lp and the content type stay as they were.
                        reasubcontenttype.listing_page = DataTableExtensionsListingPage.ToListingPage(db.GetRelatedCached(Elsavel.Data.ListingPage.Category, reasubcontenttype.id, DateTime.Now.AddSeconds(cacheSecondsLong), -1));
                        // Only a sub type with a listing page sets the listing title, listing id
                        // and lp.
                        if (reasubcontenttype != null && reasubcontenttype.listing_page != null)
                        {
                            articleSubContentType = reasubcontenttype.display_name_headline;
                            // mainMenuId and articleSubContentTypeListingID both hold the sub
                            // type's listing page id.
                            mainMenuId = reasubcontenttype.listing_page.id;
                            articleSubContentTypeListingID = reasubcontenttype.listing_page.id;
                            // Cache key format: cacheKey + "/listing/" + id + "/" + page + "/" +
                            // take; for listing 42, page 2, take 10 it ends "/listing/42/2/10".
                            string cksubcontenttype = cacheKey + "/listing/" + mainMenuId.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                            // The listing page for the requested page number and size, from cache
                            // when available.
                            lp = GetListingPageFromCache(cksubcontenttype, mainMenuId, page, listingPageTake);
                            // Listing URL "/listing/{friendly}/{id}", with the friendly part
                            // cleaned from the listing page's friendly URL and headline.
                            act_listingPage_url = StringExtensions.Plug("/listing/{0}/{1}", helper.CleanUpFriendlyURL(lp.friendly_url, lp.link_headline), lp.id);
                            // The parent content type of the sub type replaces the earlier lookup,
                            // even when the site's list had a different one.
                            reacontenttype = DataTableExtensionsArticleContentType.ToArticleContentType(db.GetReverseRelated(Elsavel.Data.ArticleContentType.Category, Elsavel.Data.ArticleSubContentType.Category, reasubcontenttype.id));
                            if (reacontenttype != null)
                            {
                                // The article's content type id is overwritten with the parent
                                // type, and later exclusions and genre lookups use this value.
                                articleItem.article_content_type = reacontenttype.id;
                                // The site's content types (6 passed as the last argument) are
                                // reloaded to choose the latest items source.
                                act_list2 = DataTableExtensionsArticleContentType.ToArticleContentTypes(db.GetRelatedCached(Elsavel.Data.ArticleContentType.Category, websiteID, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), 6));
                                // The source is the first type that is neither the article's type
                                // nor either of two fixed ids; null when none is left.
                                ArticleContentType _piece = act_list2.Find(x => x.id != articleItem.article_content_type && x.id != 394222 && x.id != 394223);
                                // Receives the chosen type or null.
                                SetLatestFromItems(_piece);
                            }
                        }
                    }
                    else
                    {
                        if (reacontenttype != null)
                        {
                            // Without a sub type, the content type's listing page is loaded the
                            // same way.
                            reacontenttype.listing_page = DataTableExtensionsListingPage.ToListingPage(db.GetRelatedCached(Elsavel.Data.ListingPage.Category, reacontenttype.id, DateTime.Now.AddSeconds(cacheSecondsLong), -1));
                            // A content type without a listing page leaves lp empty and skips the
                            // latest items setup.
                            if (reacontenttype.listing_page != null)
                            {
                                articleSubContentType = reacontenttype.display_name_headline;
                                mainMenuId = reacontenttype.listing_page.id;
                                // This path sets articleContentTypeListingID, where the sub type
                                // path sets articleSubContentTypeListingID.
                                articleContentTypeListingID = reacontenttype.listing_page.id;
                                // Same cache key format as the sub type branch, built from the
                                // content type's listing page id.
                                string cksubcontenttype = cacheKey + "/listing/" + mainMenuId.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                lp = GetListingPageFromCache(cksubcontenttype, mainMenuId, page, listingPageTake);
                                // Listing URL "/listing/{friendly}/{id}" from the loaded listing
                                // page.
                                act_listingPage_url = StringExtensions.Plug("/listing/{0}/{1}", helper.CleanUpFriendlyURL(lp.friendly_url, lp.link_headline), lp.id);
                                act_list2 = DataTableExtensionsArticleContentType.ToArticleContentTypes(db.GetRelatedCached(Elsavel.Data.ArticleContentType.Category, websiteID, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), 6));
                                // Same exclusions as the sub type path: the article's own type and
                                // the two fixed ids.
                                ArticleContentType _piece = act_list2.Find(x => x.id != articleItem.article_content_type && x.id != 394222 && x.id != 394223);
                                SetLatestFromItems(_piece);
                            }
                        }
                        else
                        {
                            //no subcontenttype and no data. This is a listing of like articles that originate on another website.
                            if (articleItem.website != websiteID)
                            {
                                //for linked articles from other websites on Promo / Magazine Websites, show native contents with websiteID and remove parent article type for promo websites.
                                use_latest_item = true;
                                // Content types and sub types related to the article for this
                                // site, plus the article's own website record, decide listing data
                                // for a cross-site article.
                                List<Elsavel.Data.ArticleContentType> act_list = DataTableExtensionsArticleContentType.ToArticleContentTypes(db.GetRelatedItemsWithWebsite(Elsavel.Data.ArticleContentType.Category, articleItem.id, website.id));
                                List<Elsavel.Data.ArticleSubContentType> asct_list = DataTableExtensionsArticleSubContentType.ToArticleSubContentTypes(db.GetRelatedItemsWithWebsite(Elsavel.Data.ArticleSubContentType.Category, articleItem.id, website.id));
                                // The origin website is read from cache; its name and url become
                                // the parent website on non-portal sites.
                                Elsavel.Data.Website articles_website = DataTableExtensionsWebsite.ToWebsite(db.GetCached(articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)));
                                // Non-portal sites hide the get-magazine section and mid ad and
                                // record the origin site as parent, which later turns on the
                                // breadcrumb and canonical block.
                                if (website.website_type.ToLowerInvariant() != "portal")
                                {
                                    getmagazineSection.Visible = false;
                                    mid_ad.Visible = false;

                                    // The chained assignment stores the origin site's display name
                                    // both on the article and in articleWebsiteName.
                                    articleItem.parent_website = articleWebsiteName = articles_website.display_name_headline;


                                    // parent_website_url is replaced later by the canonical URL
                                    // built in the breadcrumb block.
                                    articleItem.parent_website_url = articles_website.url;

                                    if (asct_list.Safe().Any())
                                    {
                                        // Only the first linked sub content type is used. Find
                                        // returns null when this site's list lacks it; the content
                                        // type below is then used.
                                        reasubcontenttype = articleSubContentTypes.Find(x => x.id == asct_list[0].id);
                                        // Only a sub type with a listing page sets lp and the
                                        // listing URL here.
                                        if (reasubcontenttype != null && reasubcontenttype.listing_page != null)
                                        {
                                            articleSubContentType = reasubcontenttype.display_name_headline;
                                            mainMenuId = reasubcontenttype.listing_page.id;
                                            articleSubContentTypeListingID = reasubcontenttype.listing_page.id;
                                            string ckactlis = cacheKey + "/listing/" + mainMenuId.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            lp = GetListingPageFromCache(ckactlis, mainMenuId, page, listingPageTake);
                                            act_listingPage_url = StringExtensions.Plug("/listing/{0}/{1}", helper.CleanUpFriendlyURL(lp.friendly_url, lp.link_headline), lp.id);
                                        }
                                    }
                                    // When no usable sub type was found, the first related content
                                    // type supplies the listing data.
                                    if (reasubcontenttype == null)
                                    {
                                        if (act_list.Safe().Any())
                                        {
                                            // use_latest_item is true in this branch, so the
                                            // latest items come from the first related type other
                                            // than the article's own.
                                            if (use_latest_item )
                                            {
                                                ArticleContentType _act = act_list.Find(x => x.id != articleItem.article_content_type);
                                                SetLatestFromItems(_act);
                                            }
                                            // The first related type is looked up again in this
                                            // site's list to get its listing page.
                                            reacontenttype = articleContentTypes.Find(x => x.id == act_list[0].id);
                                            articleSubContentType = reacontenttype.display_name_headline;
                                            mainMenuId = reacontenttype.listing_page.id;
                                            articleContentTypeListingID = reacontenttype.listing_page.id;
                                            // Same cache key format, built from the content type's
                                            // listing page id.
                                            string ckactlis = cacheKey + "/listing/" + mainMenuId.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            lp = GetListingPageFromCache(ckactlis, mainMenuId, page, listingPageTake);
                                            act_listingPage_url = StringExtensions.Plug("/listing/{0}/{1}", helper.CleanUpFriendlyURL(lp.friendly_url, lp.link_headline), lp.id);
                                        }
                                    }
                                }
                                else
                                {
                                    // Portal sites read the relations against the article's own
                                    // website instead of the portal, and keep the origin name only
                                    // in articleWebsiteName, so the breadcrumb block does not run
                                    // for them here.
                                    act_list = DataTableExtensionsArticleContentType.ToArticleContentTypes(db.GetRelatedItemsWithWebsiteCache(Elsavel.Data.ArticleContentType.Category, articleItem.id, articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1));
                                    // Sub types are read the same way but are not used further in
                                    // this portal branch.
                                    asct_list = DataTableExtensionsArticleSubContentType.ToArticleSubContentTypes(db.GetRelatedItemsWithWebsiteCache(Elsavel.Data.ArticleSubContentType.Category, articleItem.id, articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery), -1));
                                    articleWebsiteName = articles_website.display_name_headline;
                                    // With no related content types, the article's own content
                                    // type record and its listing page are added as the only
                                    // entry.
                                    if (act_list.Count == 0)
                                    {
                                        // Read from cache by the article's content type id; a null
                                        // result leaves act_list empty.
                                        ArticleContentType _act3 = DataTableExtensionsArticleContentType.ToArticleContentType(db.GetCached(articleItem.article_content_type, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)));
                                        if (_act3 != null)
                                        {
                                            // The listing page is attached so the code below can
                                            // read its id.
                                            _act3.listing_page = DataTableExtensionsListingPage.ToListingPage(db.GetRelatedCached(Elsavel.Data.ListingPage.Category, _act3.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)));
                                            act_list.Add(_act3);
                                            articleSubContentType = _act3.display_name_headline;
                                        }
                                    }

                                    // The first entry of act_list provides the listing page and
                                    // the display name for the portal page.
                                    if (reasubcontenttype == null)
                                    {
                                        if (act_list.Safe().Any())
                                        {
                                            if (use_latest_item )
                                            {
                                                ArticleContentType _act = act_list.Find(x => x.id != articleItem.article_content_type);
                                                SetLatestFromItems(_act);
                                            }

                                            // The listing page is re-read uncached; a found page
                                            // replaces the attached one, otherwise the earlier
                                            // value stays.
                                            reacontenttype = act_list[0];
                                            ListingPage lpp = DataTableExtensionsListingPage.ToListingPage(db.GetRelated(Elsavel.Data.ListingPage.Category, reacontenttype.id, -1));
                                            if (lpp != null) reacontenttype.listing_page = lpp;
                                            mainMenuId = reacontenttype.listing_page.id;
                                            articleContentTypeListingID = reacontenttype.listing_page.id;
                                            // Same listing cache key format as the other branches.
                                            string ckactlis = cacheKey + "/listing/" + mainMenuId.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            lp = GetListingPageFromCache(ckactlis, mainMenuId, page, listingPageTake);
                                            articleSubContentType = reacontenttype.display_name_headline;
                                            act_listingPage_url = StringExtensions.Plug("/listing/{0}/{1}", helper.CleanUpFriendlyURL(lp.friendly_url, lp.link_headline), lp.id);
                                        }
                                    }
                                    else
                                    {
                                        reacontenttype = DataTableExtensionsArticleContentType.ToArticleContentType(db.GetReverseRelated(Elsavel.Data.ArticleContentType.Category, Elsavel.Data.ArticleSubContentType.Category, reasubcontenttype.id));
                                        if (reacontenttype != null)
                                        {
                                            articleItem.article_content_type = reacontenttype.id;
                                            articleSubContentType = reacontenttype.display_name_headline;
                                            string ckactlis = cacheKey + "/listing/" + mainMenuId.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            lp = GetListingPageFromCache(ckactlis, mainMenuId, page, listingPageTake);
                                            act_listingPage_url = StringExtensions.Plug("/listing/{0}/{1}", helper.CleanUpFriendlyURL(lp.friendly_url, lp.link_headline), lp.id);
                                            if (use_latest_item )
                                            {
                                                ArticleContentType _act = act_list.Find(x => x.id != articleItem.article_content_type);
                                                SetLatestFromItems(_act);
                                            }
                                        }
                                    }

                                    // For setting Genre
                                    String strQueryGenere = string.Format("api/genre/{0}", articleItem.article_content_type);
                                    Elsavel.Data.Genre objGenere = new Elsavel.Data.Genre();
                                    // The genre is cached under "api/genre/{content type id}"; on
                                    // a miss it is looked up through the relatedcontent table and
                                    // cached for cacheSecondsLong.
                                    objGenere = (Elsavel.Data.Genre)cache.Get(strQueryGenere);// Set Cache 
                                    if (objGenere == null)
                                    {
                                        // The query reads the genre id related to the article's
                                        // content type, restricted by fixed ContentType and
                                        // SubContentType codes.
                                        string strQuery = StringExtensions.Plug(" select rg.contentid as genre_id " +
                                                                  " from relatedcontent rg where rg.RelatedID={0} and rg.ContentType=138 and rg.SubContentType=3", articleItem.article_content_type);

                                        // When no row comes back, nothing is cached, so the next
                                        // request queries again.
                                        DataTable dt = db.Query(strQuery).GetTable();
                                        if (dt.Rows.Count > 0)
                                        {
                                            // Only the first row's genre is used.
                                            int genreId = dt.Rows[0]["genre_id"].ToInt();
                                            objGenere = DataTableExtensionsGenre.ToGenre(db.Get(genreId));
                                            // Cached with an absolute expiry of cacheSecondsLong
                                            // seconds from now.
                                            cache.Set(strQueryGenere, objGenere, DateTime.UtcNow.AddSeconds(cacheSecondsLong));
                                        }
                                    }

                                    if (objGenere != null)
                                    {
                                        // The genre's name becomes ListingpageDisplayName for the
                                        // portal page.
                                        articleItem.genre = objGenere;
                                        ListingpageDisplayName = articleItem.genre.display_name_headline;
                                    }
                                }
                            }
                            else
                            {
                                // remove parent article type and call this collection of articles
                                if( website.website_type.ToLowerInvariant() != "portal")
                                {
                                    // A same-site article with no resolved listing data still
                                    // records its own website as parent on non-portal sites, which
                                    // turns on the breadcrumb block below.
                                    getmagazineSection.Visible = false;
                                    mid_ad.Visible = false;
                                    // Read from cache by the article's website id, which here
                                    // equals websiteID.
                                    Elsavel.Data.Website articles_website = DataTableExtensionsWebsite.ToWebsite(db.GetCached(articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)));

                                    // Both the article's parent_website and articleWebsiteName get
                                    // the site's display name.
                                    articleItem.parent_website = articleWebsiteName = articles_website.display_name_headline;
                                    articleItem.parent_website_url = articles_website.url;

                                    // Relations are read for this site; the sub type list is tried
                                    // first.
                                    List<Elsavel.Data.ArticleContentType> act_list = DataTableExtensionsArticleContentType.ToArticleContentTypes(db.GetRelatedItemsWithWebsiteCache(Elsavel.Data.ArticleContentType.Category, articleItem.id, website.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)));
                                    List<Elsavel.Data.ArticleSubContentType> asct_list = DataTableExtensionsArticleSubContentType.ToArticleSubContentTypes(db.GetRelatedItemsWithWebsiteCache(Elsavel.Data.ArticleSubContentType.Category, articleItem.id, website.id, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)));

                                    if (asct_list.Safe().Any())
                                    {
                                        // As above, Find returns null when this site's list lacks
                                        // the sub content type; the content type below is then used.
                                        reasubcontenttype = articleSubContentTypes.Find(x => x.id == asct_list[0].id);
                                        // A sub type with a listing page sets lp, the listing URL
                                        // and title, and the latest items source.
                                        if (reasubcontenttype != null && reasubcontenttype.listing_page != null)
                                        {
                                            mainMenuId = reasubcontenttype.listing_page.id;
                                            articleSubContentTypeListingID = reasubcontenttype.listing_page.id;
                                            string ckactlis = cacheKey + "/listing/" + mainMenuId.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            lp = GetListingPageFromCache(ckactlis, mainMenuId, page, listingPageTake);
                                            act_listingPage_url = StringExtensions.Plug("/listing/{0}/{1}", helper.CleanUpFriendlyURL(lp.friendly_url, lp.link_headline), lp.id);
                                            articleSubContentType = reasubcontenttype.display_name_headline;
                                            // The latest items source excludes the article's own
                                            // type and the two fixed ids, as elsewhere.
                                            ArticleContentType _act3 = act_list.Find(x => x.id != articleItem.article_content_type && x.id != 394222 && x.id != 394223);
                                            SetLatestFromItems(_act3);
                                        }
                                    }
                                    // No usable sub type: the first related content type provides
                                    // the latest items and listing page.
                                    if (reasubcontenttype == null)
                                    {
                                        if (act_list.Safe().Any())
                                        {
                                            // Chosen from act_list with the same exclusions.
                                            ArticleContentType _act4 = act_list.Find(x => x.id != articleItem.article_content_type && x.id != 394222 && x.id != 394223);
                                            SetLatestFromItems(_act4);
                                            reacontenttype = articleContentTypes.Find(x => x.id == act_list[0].id);
                                            // The listing page is re-read uncached and replaces
                                            // the one from the site list when found.
                                            ListingPage lpp = DataTableExtensionsListingPage.ToListingPage(db.GetRelated(Elsavel.Data.ListingPage.Category, reacontenttype.id, -1));
                                            if (lpp != null) reacontenttype.listing_page = lpp;
                                            mainMenuId = reacontenttype.listing_page.id;
                                            articleContentTypeListingID = reacontenttype.listing_page.id;


                                            string ckactlis = cacheKey + "/listing/" + mainMenuId.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                            lp = GetListingPageFromCache(ckactlis, mainMenuId, page, listingPageTake);
                                            articleSubContentType = reacontenttype.display_name_headline;
                                            act_listingPage_url = StringExtensions.Plug("/listing/{0}/{1}", helper.CleanUpFriendlyURL(lp.friendly_url, lp.link_headline), lp.id);
                                        }
                                    }

                                }
                            }
                        }
                    }
                    //<GeneralSetup>
                    //<TRACKING>**********************/
                    GroupSetting gs = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup1".ToUpper());
                    // Each contentGroup setting names a source for one of five analytics content
                    // groups; a missing setting leaves that group unset.
                    GroupSetting gs2 = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup2".ToUpper());
                    GroupSetting gs3 = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup3".ToUpper());
                    GroupSetting gs4 = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup4".ToUpper());
                    GroupSetting gs5 = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "contentGroup5".ToUpper());
                    // contentGroup collects the content type, sub type and topic names joined by "
                    // - " for the GA4 snippet, for example "Hunting - Deer - Gear".
                    string contentGroup = "";
                    //Content Grouping
                    if (gs.IsSet())
                    {
                        // "contentType" mode fills group1 with the content type and group2 with
                        // the sub type; a topic present afterwards overwrites group2.
                        if (gs.Value == "contentType")
                        {
                            if (reacontenttype.IsSet())
                            {
                                if (reacontenttype.id > 0)
                                {
                                    ((dynamic)Master).HasContentGrouping = true;
                                    ((dynamic)Master).contentGroup1 = HttpUtility.HtmlEncode(reacontenttype.display_name_headline.ToNonSpecialCharacters());
                                    // The same encoded name starts the combined string that is
                                    // passed to the GA4 snippet below.
                                    contentGroup += (HttpUtility.HtmlEncode(reacontenttype.display_name_headline.ToNonSpecialCharacters()));
                                }
                            }
                            if (reasubcontenttype.IsSet())
                            {
                                if (reasubcontenttype.id > 0)
                                {
                                    ((dynamic)Master).HasContentGrouping = true;
                                    ((dynamic)Master).contentGroup2 = HttpUtility.HtmlEncode(reasubcontenttype.display_name_headline.ToNonSpecialCharacters());
                                    // Appended with " - " even when the content type part was
                                    // empty, giving a leading separator in that case.
                                    contentGroup += " - " + (HttpUtility.HtmlEncode(reasubcontenttype.display_name_headline.ToNonSpecialCharacters()));
                                }
                            }
                            if (reasontopic.IsSet())
                            {
                                if (reasontopic.id > 0)
                                {
                                    ((dynamic)Master).HasContentGrouping = true;
                                    ((dynamic)Master).contentGroup2 = HttpUtility.HtmlEncode(reasontopic.display_name_headline.ToNonSpecialCharacters());
                                    // The topic is appended after the sub type, so the combined
                                    // string keeps all three while contentGroup2 holds only the
                                    // topic.
                                    contentGroup += " - " + (HttpUtility.HtmlEncode(reasontopic.display_name_headline.ToNonSpecialCharacters()));
                                }
                            }
                            //Now with google analytics we need to have a listender to update the content group
                            String gacode = website.google_ga4_account;
                            // gtag('set', 'content_group', ...) is inserted just before the first
                            // "}\r\n</script>" in the site's GA4 code; with other line endings the
                            // chunk is not found and the code is unchanged.
                            String chunkToFind = "}\r\n</script>";
                            String chunkFound = StringExtensions.Plug("gtag('set', 'content_group', '{0}');", contentGroup);
                            // Replace inserts before every occurrence of the chunk.
                            gacode = gacode.Replace(chunkToFind, chunkFound + chunkToFind);
                            ((dynamic)Master).ContentGroupGA4 = gacode;

                        }

                        // "magazineBrand" mode puts the origin website's display name in group1,
                        // so copies from another site report that site.
                        if (gs.Value == "magazineBrand")
                        {
                            Elsavel.Data.Website _register_brand = DataTableExtensionsWebsite.ToWebsite(db.GetCached(articleItem.website, DateTime.UtcNow.AddSeconds(cacheSecondsQuery)));
                            ((dynamic)Master).HasContentGrouping = true;
                            ((dynamic)Master).contentGroup1 = HttpUtility.HtmlEncode(_register_brand.display_name_headline.ToNonSpecialCharacters());
                        }
                    }

                    if (gs2.IsSet())
                    {
                        // "subContentType" mode sets only group2 from the resolved sub type.
                        if (gs2.Value == "subContentType")
                        {
                            if (reasubcontenttype.IsSet())
                            {
                                if (reasubcontenttype.id > 0)
                                {
                                    ((dynamic)Master).HasContentGrouping = true;
                                    ((dynamic)Master).contentGroup2 = HttpUtility.HtmlEncode(reasubcontenttype.display_name_headline.ToNonSpecialCharacters());
                                }
                            }
                        }

                        // "genre" mode reads the genre id from the article listing view; no row or
                        // id 0 leaves group2 unset.
                        if (gs2.Value == "genre")
                        {

                            string sqlstr = "select * from [vw_ArticleListing_and_Genre] where id=" + articleItem.id;
                            DataTable dt = db.Query(sqlstr).GetTable();
                            // A missing row gives 0, and the genre lookup is skipped.
                            int genre_id = dt.Rows.Count > 0 ? dt.Rows[0]["genre_id"].ToInt() : 0;
                            Elsavel.Data.Genre genre = genre_id > 0 ? DataTableExtensionsGenre.ToGenre(db.Get(genre_id)) : null;
                            string GenreDisplayName = genre != null ? genre.display_name_headline : "";
                            // An empty genre name leaves grouping untouched.
                            if (GenreDisplayName != "")
                            {
                                ((dynamic)Master).HasContentGrouping = true;
                                ((dynamic)Master).contentGroup2 = HttpUtility.HtmlEncode(GenreDisplayName.ToNonSpecialCharacters());
                            }

                        }


                    }

                    if (gs3.IsSet())
                    {
                        // "articleMediaType" mode puts the media type name in group3.
                        if (gs3.Value == "articleMediaType")
                        {
                            if (reamediatype.IsSet())
                            {
                                if (reamediatype.id > 0)
                                {
                                    ((dynamic)Master).HasContentGrouping = true;
                                    ((dynamic)Master).contentGroup3 = HttpUtility.HtmlEncode(reamediatype.display_name_headline.ToNonSpecialCharacters());
                                }
                            }
                        }
                    }

                    if (gs4.IsSet())
                    {
                        // On portals each of the article's content types is loaded and matched to
                        // a related website; the last match wins for group4.
                        if (gs4.Value == "ocplusSubWebsite")
                        {
                            if (artcilecontents != null && artcilecontents.Count() > 0)
                            {
                                if (website.website_type.ToLowerInvariant() == "portal")
                                {
                                    List<Elsavel.Data.Website> sites = website.related_websites;
                                    foreach (int actid in artcilecontents)
                                    {
                                        // Each type is read with a long cache.
                                        Elsavel.Data.ArticleContentType _articles_act = DataTableExtensionsArticleContentType.ToArticleContentType(db.GetCached(actid, DateTime.Now.AddSeconds(cacheSecondsLong)));
                                        // Matching is on the content type's website against the
                                        // portal's related_websites.
                                        Elsavel.Data.Website _articles_website = sites.Find(oc => oc.id == _articles_act.website);
                                        if (_articles_website != null)
                                        {
                                            ((dynamic)Master).HasContentGrouping = true;
                                            ((dynamic)Master).contentGroup4 = HttpUtility.HtmlEncode(_articles_website.display_name_headline.ToNonSpecialCharacters());
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (gs5.IsSet())
                    {
                        // Premium magazine sites label group5 "Premium Article" only when
                        // is_premium equals 1, otherwise "Free Article".
                        if (gs5.Value == "premiumWebsite")
                        {
                            if (website.website_type.ToLowerInvariant() == "magazinepremium")
                            {
                                ((dynamic)Master).HasContentGrouping = true;

                                ((dynamic)Master).contentGroup5 = articleItem.is_premium == 1 ? "Premium Article" : "Free Article";
                            }
                        }
                    }
                    ///</TRACKING>*********************/
                    
                    ///</END>************************************************/

                    ///<ListingPage>*********************/
                    listingID = lp.id;
                    // The navigation block is pointed at the listing page only when one was found.
                    if (lp.id != 0)
                    {
                        //put out the navigation block
                        MainNavigationControl.StoryID_To_Use = lp.id;
                    }

                    // Among lp's child listing pages, the last one of type "MagazineSales" becomes
                    // salesListingPage.
                    if ( lp != null && lp.listing_page_list != null )
                    {
                        foreach (ListingPage _listing_sub_page in lp.listing_page_list)
                        {
                            if (_listing_sub_page.listing_type == "MagazineSales")
                            {
                                // Same cache key format as the other listing lookups, built from
                                // the child page's id.
                                String cksubcontenttype = cacheKey + "/listing/" + _listing_sub_page.id.ToString() + "/" + page.ToString() + "/" + listingPageTake.ToString();
                                salesListingPage = GetListingPageFromCache(cksubcontenttype, _listing_sub_page.id, page, listingPageTake);
                            }
                        }
                    }
                    
                    
                    // The sales listing promo supplies the sales banner image and target link.
                    if ( salesListingPage.promo != null )
                    {
                        magzineSalesImageURL = salesListingPage.promo.image_url;
                        magzineSalesTargetURL = salesListingPage.promo.url_link_to_item;
                    }
                    /////<MetaTags>************************************************/
                    if (articleItem.article_sub_content_type > 0)
                    {
                        //metatags -taxonomy-subcategory
                        try
                        {
                            // A failure loading the sub content type is swallowed, leaving
                            // SubCategory unset without logging.
                            Elsavel.Data.ArticleSubContentType _artcsubcontenttype = DataTableExtensionsArticleSubContentType.ToArticleSubContentType(db.Get(articleItem.article_sub_content_type));
                            metaTags.SubCategory = _artcsubcontenttype.display_name_headline;
                        }
                        catch (Exception)
                        {

                        }
                    }


                    if (lp.main_menu_item != null)
                    {
                        // The listing page's main menu item drives the main navigation and the
                        // taxonomy category meta tag.
                        SetupMainmenuitem(lp.main_menu_item, MainNavigationControl);
                        //metatags -taxonomy-category
                        metaTags.Category = lp.main_menu_item.display_name_headline;
                    }

                    // Sub and tertiary menus related to the article are cached for 4800 seconds,
                    // that is 80 minutes; 6 and 7 select which relation is read.
                    articleItem.sub_menu = DataTableExtensionsMenu.ToMenu(db.GetRelatedCached(Elsavel.Data.Menu.Category, articleItem.id, DateTime.Now.AddSeconds(4800), 6));
                    articleItem.tertiary_menu = DataTableExtensionsMenu.ToMenu(db.GetRelatedCached(Elsavel.Data.Menu.Category, articleItem.id, DateTime.Now.AddSeconds(4800), 7));
                    // Menus related to the article take priority; without a sub menu, the listing
                    // page's menus are used.
                    if (articleItem.sub_menu != null)
                    {
                        // Child items of the sub menu are loaded with the same 80-minute cache.
                        articleItem.sub_menu.child_menu_items = DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelatedCached(Elsavel.Data.MenuItems.Category, articleItem.sub_menu.id, DateTime.Now.AddSeconds(4800), -1));
                        // Magazine sites feed both breadcrumb controls and render their headings
                        // as h2.
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {
                            SubMenuBreadcrumbControl.SubActive = articleItem.sub_menu.display_name_headline;
                            SubMenuBreadcrumbControl.SubMenuItems = articleItem.sub_menu.child_menu_items;
                            SubMenuBreadcrumb1.SubActive = articleItem.sub_menu.display_name_headline;
                            SubMenuBreadcrumb1.SubMenuItems = articleItem.sub_menu.child_menu_items;
                            SubMenuBreadcrumb1.use_h1_or_h2 = "h2";
                            SubMenuBreadcrumbControl.use_h1_or_h2 = "h2";
                            // Tertiary items go to both tertiary controls, with the sub menu's
                            // name as the active entry.
                            if (articleItem.tertiary_menu != null)
                            {
                                articleItem.tertiary_menu.child_menu_items = DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelatedCached(Elsavel.Data.MenuItems.Category, articleItem.tertiary_menu.id, DateTime.Now.AddSeconds(4800), -1));
                                TertiaryMenuControl.MenuItems = articleItem.tertiary_menu.child_menu_items;
                                TertiaryMenuControl1.MenuItems = articleItem.tertiary_menu.child_menu_items;
                                TertiaryMenuControl.SubActive = articleItem.sub_menu.display_name_headline;
                                TertiaryMenuControl1.SubActive = articleItem.sub_menu.display_name_headline;
                            }
                        }
                        // Premium sites use their own breadcrumb and tertiary controls, with the
                        // tertiary menu's name as active.
                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            SubMenuBreadcrumbPremium.SubActive = articleItem.sub_menu.display_name_headline;
                            SubMenuBreadcrumbPremium.SubMenuItems = articleItem.sub_menu.child_menu_items;

                            if (articleItem.tertiary_menu != null)
                            {
                                TertiaryMenuControlPremium.MenuItems = articleItem.tertiary_menu.child_menu_items;
                                TertiaryMenuControlPremium.SubActive = articleItem.tertiary_menu.display_name_headline;
                            }
                        }
                    }
                    else
                    {
                        // No article sub menu: magazine sites fall back to the listing page's sub
                        // and tertiary menus.
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {
                            if (lp.sub_menu != null)
                            {
                                SubMenuBreadcrumbControl.SubActive = lp.sub_menu.display_name_headline;
                                SubMenuBreadcrumbControl.SubMenuItems = lp.sub_menu.child_menu_items;
                                SubMenuBreadcrumb1.SubActive = lp.sub_menu.display_name_headline;
                                SubMenuBreadcrumb1.SubMenuItems = lp.sub_menu.child_menu_items;
                                SubMenuBreadcrumb1.use_h1_or_h2 = "h2";
                                SubMenuBreadcrumbControl.use_h1_or_h2 = "h2";
                            }
                            if (lp.tertiary_menu != null)
                            {
                                TertiaryMenuControl.MenuItems = lp.tertiary_menu.child_menu_items;
                                TertiaryMenuControl1.MenuItems = lp.tertiary_menu.child_menu_items;
                                // The listing page's name is the active entry for the tertiary
                                // menus.
                                TertiaryMenuControl.SubActive = lp.display_name_headline;
                                TertiaryMenuControl1.SubActive = lp.display_name_headline;
                            }

                        }

                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            MenuService menuService = new MenuService();
                            if (lp.sub_menu != null)
                            {

                                // Premium fallback reloads the sub menu's child items uncached
                                // before handing them to the breadcrumb.
                                lp.sub_menu.child_menu_items = DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(Elsavel.Data.MenuItems.Category, lp.sub_menu.id));
                                SubMenuBreadcrumbPremium.SubActive = lp.sub_menu.display_name_headline;
                                SubMenuBreadcrumbPremium.SubMenuItems = lp.sub_menu.child_menu_items;
                            }
                            // Tertiary setup needs both menus, since TertActive reads the sub
                            // menu's child count.
                            if (lp.tertiary_menu != null && lp.sub_menu != null)
                            {
                                lp.tertiary_menu.child_menu_items = DataTableExtensionsMenuItems.ToMenuItemss(db.GetRelated(Elsavel.Data.MenuItems.Category, lp.tertiary_menu.id));
                                List<Elsavel.Data.MenuItems> mi_list = menuService.GetMenuItemsListRelatedToContent(lp.tertiary_menu.id);
                                TertiaryMenuControlPremium.SubActive = lp.display_name_headline;
                                // More than two sub menu items marks the tertiary menu active;
                                // otherwise the sub menu. Example: 3 items gives the tertiary
                                // name, 2 gives the sub menu name.
                                TertiaryMenuControlPremium.TertActive = (lp.sub_menu.child_menu_items.Count > 2 ? lp.tertiary_menu.display_name_headline : lp.sub_menu.display_name_headline);
                                // Items from the menu service replace the child items loaded two
                                // lines above, for both the control and lp.
                                TertiaryMenuControlPremium.MenuItems = lp.tertiary_menu.child_menu_items = mi_list;
                                TertiaryMenuControlPremium.SubMenu = lp.sub_menu;
                            }
                        }
                    }

                    //<Sponsor> 5/24/2022
                    Elsavel.Data.Sponsor sponsor = DataTableExtensionsSponsor.ToSponsor(db.GetRelated(Elsavel.Data.Sponsor.Category, articleItem.id, -1));
                    // Any related sponsor sets the Sponsored meta tag and is attached to the
                    // article, which also turns off auto linking; only an active one with a
                    // positive ID changes the layout.
                    if (sponsor != null )
                    {
                        metaTags.Sponsored = sponsor.SponsorName;
                        articleItem.sponsor = sponsor;
                        // Active means IS_Active equal to 1; inactive sponsors keep the meta tag
                        // but not the sponsored styling.
                        if (articleItem.sponsor.ID > 0 && articleItem.sponsor.IS_Active == 1)
                        {
                            // The leading spaces let the class be appended to the article's class
                            // list.
                            articleCssSponor = "  sponsored-article";
                            isSponsored = 1;
                            sponsor_left.Visible = true;
                            sponsorLogo = articleItem.sponsor.ImageUrl_Small;
                            sponsorName = articleItem.sponsor.SponsorName;
                            sponsorUrl = articleItem.sponsor.LinkUrl;
                            
                            // hide_sponsor_text 0 shows the "Sponsored By" label; any other value
                            // leaves an empty spacer paragraph.
                            if (articleItem.hide_sponsor_text == 0)
                                sponsoredByText = "<span class='sponsored-by margin-top margin-bottom'>Sponsored By</span>";
                            else
                                sponsoredByText = "<p>&nbsp;</p>";

                            // Without a small logo the left sponsor panel is hidden while the page
                            // still counts as sponsored.
                            if (!sponsorLogo.IsSet())
                                sponsor_left.Visible = false;
                        }
                    }
                    //</Sponsor>

                    //v6
                    List<AdTagsDisplay> tags = new List<AdTagsDisplay>();
                    // Ad tags are chosen in priority order: the article's, then the listing
                    // page's, then the site defaults. Example: no article tags and three listing
                    // tags gives those three.
                    if (articleItem.ad_tag_list.Safe().Any())
                    {
                        tags = articleItem.ad_tag_list;
                    }
                    // Checked after the article tags, so the listing page's tags are used only
                    // when the article has none.
                    if (tags.Count == 0)
                    {
                        // Safe() lets a null list count as empty here.
                        if ((lp.ad_tag_list).Safe().Any())
                        {
                            tags = lp.ad_tag_list;
                        }
                    }
                    //v5
                    if (tags.Count == 0)
                    {
                        // Site defaults are the last resort; with none, no ad slots are set up
                        // below.
                        if (website.ad_tag_display_defaults.Safe().Any())
                        {
                            tags = website.ad_tag_display_defaults;
                        }
                    }


                    // For each tag, js becomes the listing page's javascript plus ";articleId:"
                    // and the id. Example: "X" and article 123 give "X;articleId:123"; a null
                    // javascript gives ";articleId:123".
                    string js = "";
                    foreach (var tag in tags)
                    {
                        // A null javascript is not equal to "", so it takes this branch.
                        if (lp.javascript != "")
                        {
                            js = lp.javascript + ";articleId:" + articleItem.id;
                        }
                        else
                        {
                            js = "articleId:" + articleItem.id;
                        }

                        // listingPageSectValue ends up holding the value built for the last tag.
                        listingPageSectValue = js;

                        // Header script tags are "headerscript_editorial" on any site, or any type
                        // containing "headerscript" on portals.
                        if (tag.ad_type.ToLowerInvariant().Equals("headerscript_editorial") || (website.website_type.ToLowerInvariant() == "portal" && tag.ad_type.ToLowerInvariant().Contains("headerscript")))
                        {
                            //use the listing page if there is no javascript
                            if (website.website_type.ToLowerInvariant() == "portal")
                            {
                                //use the listing page of the sub content type, otherwise of the content type
                                if (lp.javascript == null)
                                {
                                    // Portals whose listing page has null javascript use the sub
                                    // type's listing page script, or else the content type's,
                                    // cached for 1800 seconds.
                                    if (reasubcontenttype != null && reasubcontenttype.id > 0)
                                    {
                                        //1800 seconds = 30 minutes
                                        ArticleListingPageForPortalAds = DataTableExtensionsListingPage.ToListingPage(db.GetRelatedCached(Elsavel.Data.ListingPage.Category, reasubcontenttype.id, DateTime.Now.AddSeconds(1800), -1));
                                        // Replaces js built above with the other listing page's
                                        // script.
                                        js = ArticleListingPageForPortalAds.javascript + ";articleId:" + articleItem.id;
                                    }
                                    else
                                    {
                                        if (reacontenttype != null && reacontenttype.id > 0)
                                        {
                                            //30 MINUTES
                                            ArticleListingPageForPortalAds = DataTableExtensionsListingPage.ToListingPage(db.GetRelatedCached(Elsavel.Data.ListingPage.Category, reacontenttype.id, DateTime.Now.AddSeconds(1800), -1));
                                            // Same replacement from the content type's listing
                                            // page.
                                            js = ArticleListingPageForPortalAds.javascript + ";articleId:" + articleItem.id;
                                        }
                                    }
                                }

                            }
                            // A non-empty campaign value is appended as ";camp:" plus the value.
                            if (articleItem.camp_value != null && articleItem.camp_value != "")
                                js += ";camp:" + articleItem.camp_value.ToString();

                            // With several matching header tags, AdControl1 ends up holding the
                            // last one's id and position.
                            AdControl1.AdId = tag.id;
                            AdControl1.AdPosition = tag.ad_type;
                            // The header ad receives the tag's ad unit, the control, the id, the
                            // script string and the ad type.
                            SetupHeaderAd(tag.adtagDFP, AdControl1, tag.id, js, tag.ad_type);
                        }

                        //Rectangle ads /300x250
                        if (tag.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(tag, rectangle1, tag.id);
                        // Case-insensitive ad type matches map rightA to rectangle1, rightB to
                        // rectangle2, rightD to rectangle4 and top to adpos_top.
                        if (tag.ad_type.ToLowerInvariant().Equals("adpos_rightb")) SetupAd(tag, rectangle2, tag.id);
                        // rectangle4 receives the adpos_rightd tag.
                        if (tag.ad_type.ToLowerInvariant().Equals("adpos_rightd")) SetupAd(tag, rectangle4, tag.id);

                        // The top ad slot is set up from the adpos_top tag.
                        if (tag.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(tag, adpos_top, tag.id);
                    }
                    ///</ListingPage>*********************/

                    /////<AKAMAI>**************************/
                    Elsavel.Data.Video video = new SyroVia.Web.VideoService().GetRelatedContent(Elsavel.Data.Video.Category, articleId).FirstOrDefault();
                    // The first related video is attached to the article and switches the meta
                    // content type to "Video".
                    if (video != null)
                    {
                        articleItem.video = video;
                        metaTags.ContentType = "Video";
                    }

                    // A related live stream is attached to the article and marks the master page
                    // as having a player.
                    LiveStream liveStream = DataTableExtensionsLiveStream.ToLiveStream(db.GetRelated(Elsavel.Data.LiveStream.Category, articleId, -1));
                    if (liveStream != null)
                    {
                        ((dynamic)Master).HasPlayer = true;
                        articleItem.live_stream = liveStream;
                    }

                    /////<END>****************************/

                    //<PRODUCTCHECKOUT>5/3/2022
                    var gpc = new ProductControllerService();
                    // Related products enable the buy-now controller and a "Check Prices" button
                    // for the first product.
                    var pl = gpc.GetRelatedContent(articleItem.id);
                    if (pl != null && pl.Count > 0)
                    {
                        articleItem.product_list = pl;
                        //pass to control
                        ProductBuyNowController._article = articleItem;
                        ProductBuyNowController.Visible = true;

                        // The button links to the first product's URL with utm_source set to this
                        // site's url and fixed medium and campaign values.
                        buyNow = StringExtensions.Plug("<a href='{0}' alt='Check Prices' class='btn' target='_blank'>Check Prices <span class='icon-arrow-right'></span></a>", pl[0].url + "?utm_source=" + website.url + "&utm_medium=in-page-link&utm_campaign=check-prices-btn");
                        // The class marks the page as having a buy call to action.
                        buyNowClass = "class='has-buy-cta'";
                    }
                    else
                        ProductBuyNowController.Visible = false;


                    //<CLEANUPSHORTCODES AND VIDEO)>
                    HideVideoParts();
                    // CleanUpShortCodes returns the rewritten story plus flags for iframe and
                    // embedded players, the video to play, autoplay and ad bypass; those drive the
                    // player logic below.
                    ArticleStringAndVideoExists IframeVideoExists = CleanUpShortCodes(articleItem.story, articleItem.id, "regular", websiteID, website.vod_video_player, website.akamai_media_anlaytics_beacon, VideoPlayerJSControl1, website.url, isGalleryFullpage, hero_photo, showVideoIframe, http_or_https, videoMPfilepath);

                    // For this one website id, an iframe video in the story hides the pop-out
                    // video wrapper.
                    if (IframeVideoExists.iFrameVideoExists && websiteID == 325957)
                    {
                        // videowrapper can be shown again by the magazine default player logic
                        // below.
                        videowrapper.Visible = false;
                    }

                    //get the file path for the video to load
                    if (IframeVideoExists.VideoToPlay != null && IframeVideoExists.VideoToPlay.cms_name != null && IframeVideoExists.VideoToPlay.mp4_url_no_flash != null)
                    {
                        string parthtovideo = IframeVideoExists.VideoToPlay.mp4_url_no_flash.Replace("https://", "");
                        // IndexOf finds the first slash, so the host name is dropped and the path
                        // kept.
                        videoMPfilepath = parthtovideo.IndexOf("/") >= 0 ? parthtovideo.Substring(parthtovideo.IndexOf("/")) : "";
                    }

                    //<CLEANUPSHORTCODES AND VIDEO)>
                    articleItem.story = IframeVideoExists.ArticleHTMLString;

                    //Print Button for Recipies : might want to make this part of the recipe article type.

                    if (lp.main_menu_item != null && lp.main_menu_item.display_name_headline.ToLowerInvariant().Contains("recipe") && website.website_type.ToLowerInvariant() != "portal")
                        recipePrintButton = StringExtensions.Plug("<a href=\"{0}\" class=\"btn print-document\">Print Recipe</a>", HttpUtility.HtmlAttributeEncode(Request.Url.AbsoluteUri));

                    //START: AUTO LINK
                    GroupSetting gsal = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == ("autolink".ToUpper()));
                    // Auto linking runs only when the autolink setting exists with the value "on"
                    // and the article has no sponsor.
                    if (gsal != null)
                    {
                        if (gsal.Value != null)
                        {
                            if (gsal.Value == "on")
                            {
                                // Links are applied to a copy, which replaces the story only when
                                // there is at least one auto link.
                                String storywithautolinks = articleItem.story;
                                //check for sponsor
                                if (articleItem.sponsor == null)
                                {

                                    // Auto link entries for this article each hold a keyword or
                                    // phrase, a URL and a target.
                                    var autolinktextcontroller = new AutoLinkTextController();
                                    var autolinktext = autolinktextcontroller.GetAutoLinkTextForArticle(articleItem.id);
                                    var fullprocessed_list = new List<AutoTextLink>();
                                    // With no entries the story is left as it was.
                                    if (autolinktext.Safe().Any())
                                    {
                                        foreach (var alt in autolinktext)
                                        {
                                            // An entry whose keyword was already handled is
                                            // skipped, so each keyword is linked once, at its
                                            // first occurrence.
                                            AutoTextLink alreadyprocessed = fullprocessed_list.Find(r => r.keyword_or_phrase == alt.keyword_or_phrase);
                                            if (alreadyprocessed == null)
                                            {
                                                string autolinkurl = alt.url + "?utm_source=" + website.url.Replace("www.", "").Replace(".com", "") + "&utm_medium=in-page-link&utm_term=" + alt.keyword_or_phrase + "&utm_content=" + articleItem.id;
                                                // ReplaceFirst swaps only the first occurrence of
                                                // the phrase for an anchor whose alt, title and text
                                                // are the phrase.
                                                storywithautolinks = storywithautolinks.ReplaceFirst(alt.keyword_or_phrase,
                                                StringExtensions.Plug("<a href='{0}' alt='{1}' title='{1}' target='{2}'>{1}</a>",
                                                autolinkurl, alt.keyword_or_phrase, alt.url_target));
                                            }
                                            // Every entry is recorded, including skipped
                                            // duplicates.
                                            fullprocessed_list.Add(alt);

                                        }
                                        // The linked story replaces the article story.
                                        articleItem.story = storywithautolinks;
                                    }
                                }
                            }
                        }
                    }
                    //END: AUTO LINK

                    //<VIDEOCONTROLS>
                    //if article has a video
                    if (articleItem.video != null)
                    {
                        ((dynamic)Master).HasPlayer = true;
                        // A related video sets up the video article and, per site type, shows the
                        // video player in place of the hero image.
                        SetupVideoArticle(articleItem.video);

                        if (website.website_type.ToLowerInvariant() == "microsite")
                        {
                            // Microsites show either the script player or the iframe player,
                            // chosen by showVideoIframe.
                            VideoPlayerDivMicrosite.Visible = (!showVideoIframe);
                            VideoPlayerDivMicrositeIframe.Visible = showVideoIframe;
                            // The microsite hero image is hidden in favour of the video.
                            HeroImageDivMicrosite.Visible = false;
                        }

                        if (website.website_type.ToLowerInvariant() == "portal")
                        {
                            // Portals show their video player and hide the hero image.
                            VideoPlayerDivPortal.Visible = true;
                            HeroImageDivPortal.Visible = false;
                        }

                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            //has an iframe or embedded akamai video player
                            if (IframeVideoExists.AkamaiVideoExists == true && articleItem.video != null)
                            {
                                // On premium sites a player already embedded in the story hides
                                // both premium video containers.
                                mp_video_container.Visible = false;
                                mp_video_container_iframe.Visible = false;
                            }
                            else
                            {
                                //show non iframe video player
                                mp_video_container.Visible = (!showVideoIframe);
                                // Otherwise the premium page shows the iframe or script container,
                                // chosen by showVideoIframe.
                                mp_video_container_iframe.Visible = showVideoIframe;
                            }
                            // Figure2 is hidden on premium video articles.
                            Figure2.Visible = false;
                        }
                        // The leading space lets " video" be appended to a class list.
                        VideoCss = " video";
                        // The related video replaces whatever video the story cleanup chose, so
                        // ShowVideoParts below plays it.
                        IframeVideoExists.VideoToPlay = articleItem.video;
                        // A null mp4 URL is treated as "", giving an empty path.
                        string parthtovideo = (articleItem.video.mp4_url_no_flash ?? "").Replace("https://", "");
                        videoMPfilepath = parthtovideo.IndexOf("/") >= 0 ? parthtovideo.Substring(parthtovideo.IndexOf("/")) : "";
                    }

                    //BYPASS RECOMMENDED
                    if (articleItem.sponsor != null)
                    {
                        if (articleItem.sponsor.ID > 0 && articleItem.sponsor.IS_Active == 1)
                        {
                            // An active sponsor makes the video player skip recommended videos.
                            VideoPlayerJSControl1.BypassReccomended = true;
                        }
                    }

                    // Receives the chosen video (possibly null) with the site's player and beacon
                    // settings.
                    ShowVideoParts(IframeVideoExists.VideoToPlay, website.vod_video_player, website.akamai_media_anlaytics_beacon,
                                        VideoPlayerJSControl1, IframeVideoExists.Autoplay, IframeVideoExists.ByPassAds);

                    //</VIDEOCONTROLS>
                    articleItem.display_name_headline = articleItem.display_name_headline.ToNonSpecialCharacters();
                    // The link headline is normalized along with the display headline.
                    articleItem.link_headline = articleItem.link_headline.ToNonSpecialCharacters();
                    //Magazine defaults for video player
                    List<Elsavel.Data.Video> sc = new List<Elsavel.Data.Video>();

                    // Magazine and portal sites build video lists; only magazines set the pop-out
                    // default here.
                    if (website.website_type.ToLowerInvariant() == "magazine" || website.website_type.ToLowerInvariant() == "portal")
                    {
                        // One controller instance serves the recent videos lookup below.
                        SyroVia.Web.VideoController service = new SyroVia.Web.VideoController();
                        if (website.website_type.ToLowerInvariant() == "magazine")
                        {
                            // Tag ids filter the recent videos list.
                            String _tags = "361646,392217";
                            if (website.website_type.ToLowerInvariant() == "magazinepremium")
                                _tags += ",392217";
                            // Nine recent videos, page 1, filtered by the tag list; a list whose
                            // first entry has cms_name "FAILED" is ignored.
                            List<Elsavel.Data.Video> videoPopUpTopTenHuntingShootingVideosList = service.GetRecentVideos(website, 9, 1, "", "", "", _tags);
                            if (videoPopUpTopTenHuntingShootingVideosList.Safe().Any() && videoPopUpTopTenHuntingShootingVideosList[0].cms_name != "FAILED")
                            {
                                videoplaylist = videoPopUpTopTenHuntingShootingVideosList;
                            }

                            // A copy of the magazine home page's playlist is shuffled, so sc[0]
                            // varies from render to render. The default pop-out player and the
                            // in-article iframe player below read sc[0] only when sc has items.
                            sc = magazineHomePage.Article_Video_Playlist?.ToList();
                            // Shuffle works on the copy made by ToList, so the home page's cached
                            // playlist keeps its order.
                            sc.Shuffle();
                        }

                        // Only a non-empty playlist feeds the trending control and the default
                        // player decision.
                        if (videoplaylist != null && videoplaylist.Count > 0)
                        {
                            if (website.website_type.ToLowerInvariant() == "magazine")
                            {
                                // The magazine trending video control shows the recent videos
                                // playlist.
                                RecentVideosControl.TrendingVideoList = videoplaylist;

                                // The default player is considered only when the story produced no
                                // video to play.
                                if (IframeVideoExists.VideoToPlay == null || IframeVideoExists.VideoToPlay.id == 0)
                                {
                                    //do not show the player at all
                                    if (articleItem.no_popup_player == 1)
                                    {
                                        // no_popup_player equal to 1 hides the wrapper and drops
                                        // its view state.
                                        videowrapper.Visible = false;
                                        videowrapper.EnableViewState = false;
                                    }
                                    else if (IframeVideoExists.iFrameVideoExists == false && IframeVideoExists.AkamaiVideoExists == false && sc.Safe().Any())
                                    {
                                        //Show the video player if a sponsor exists
                                        if (articleItem.sponsor == null && !podcastplayer.Visible && !showVideoIframe)
                                        {
                                            // With no sponsor, no podcast and no iframe mode, the
                                            // first shuffled playlist video becomes the default
                                            // pop-out player.
                                            ShowVideoParts(sc[0], website.vod_video_player, website.akamai_media_anlaytics_beacon,
                                            VideoPlayerJSControl1, IframeVideoExists.Autoplay, IframeVideoExists.ByPassAds);
                                            // The wrapper is shown with view state off.
                                            videowrapper.Visible = true;
                                            videowrapper.EnableViewState = false;
                                        }
                                        else
                                        {
                                            if (articleItem.sponsor != null)
                                            {
                                                // A sponsored article skips the default player; an
                                                // active sponsor also bypasses recommended videos.
                                                if (articleItem.sponsor.ID > 0 && articleItem.sponsor.IS_Active == 1)
                                                {
                                                    VideoPlayerJSControl1.BypassReccomended = true;
                                                }
                                            }
                                            else
                                            {
                                                // Checked again with the same podcast and iframe
                                                // conditions.
                                                if (!podcastplayer.Visible && !showVideoIframe)
                                                {
                                                    // Same pop-out setup as the first branch, with
                                                    // sc[0].
                                                    ShowVideoParts(sc[0], website.vod_video_player, website.akamai_media_anlaytics_beacon,
                                                    VideoPlayerJSControl1, IframeVideoExists.Autoplay, IframeVideoExists.ByPassAds);
                                                    videowrapper.Visible = true;
                                                    videowrapper.EnableViewState = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            //The other sites
                            if (website.website_type.ToLowerInvariant() != "portal")
                            {
                                // Non-portal sites link to a trending video listing when
                                // trending_video_listing holds a positive id.
                                GroupSetting chk = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "trending_video_listing".ToUpper());
                                // A missing setting or non-numeric value gives 0, which adds no
                                // link.
                                int tvlID = chk == null ? 0 : chk.Value.ToInt(0);
                                if (tvlID > 0)
                                    moreVideosLink = StringExtensions.Plug("/listing/video/videos-trending/{0}", tvlID);
                            }
                        }
                    }

                    // Both subscribe fields are reset and filled only on magazine sites.
                    subscribeLink = "";
                    subscribeMagImage = "";
                    if (website.website_type.ToLowerInvariant() == "magazine" )
                    {
                        //Recommended Articles on Article Pages from group settings
                        GroupSetting rias = _gsList.FirstOrDefault(f => f.Key.ToUpper() == ("recommend_article_in_story".ToUpper()));
                        // recommendInStory comes from _gsList; null or "0" means no
                        // recommendations in the story and no right rail promo.
                        if (rias != null ) recommendInStory = rias.Value.ToString();
                        
                        // The null-conditional gives null when the home page has no list, which
                        // hides the section.
                        List<ArticleListing> recapts = magazineHomePage.Recommended_Articles?.ToList();

                        if (recapts == null || recapts.Count() == 0)
                            recommendedArticlesSection.Visible = false;
                        else
                        {
                            // Up to 11 shuffled recommendations are shown. A copy of the home
                            // page's list is shuffled, so the cached list keeps its order.
                            recapts.Shuffle();
                            // Take(11) keeps at most 11 shuffled recommendations; fewer are shown
                            // as they are.
                            List<ArticleListing> articles = recapts.ToList().Take(11).ToList();
                            // The recommended listing control receives the selected articles.
                            ArticleListingControlRecommended.ArticleListingData = articles;
                            moreRecommendedArticles = "/listing.aspx?type=recommended";
                            recommendedArticlesSection.Visible = true;
                        }
                        // Magazine sites hide the get-magazine section and mid ad.
                        getmagazineSection.Visible = false;
                        mid_ad.Visible = false;

                        //<SUBSCRIBEPROMO>
                        EditorialMagSubscribePromo = magazineHomePage.Editorial_Magazine_Subscribe_Promo;
                        //</SUBSCRIBEPROMO>

                        if (website.website_type.ToLowerInvariant() == "magazine" )
                        {
                            // The subscribe link is the magazine home page's feed_url, and the
                            // promo image is used when a subscribe promo exists.
                            subscribeLink = magazineHomePage.feed_url;
                            if (magazineHomePage.Subscribe_Promo != null)
                            {
                                subscribeMagImage = magazineHomePage.Subscribe_Promo.image_url;
                            }
                            //Show/hide recommended articles and magazinepromoright column top
                            if (recommendInStory != null && recommendInStory != "0")
                            {
                                // The right rail promo is shown when recommendInStory is set and
                                // not "0".
                                magPromoRightRail.Visible = true;
                            }
                        }

                     }
                                        
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        //<PortalCategoryDisplay>                       
                        Elsavel.Data.Website _articles_website = DataTableExtensionsWebsite.ToWebsite(db.Get(articleItem.website));
                        // articleWebsiteName is overwritten with the origin site's name.
                        articleWebsiteName = _articles_website.display_name_headline;
                        string sqlstr = "select * from [vw_ArticleListing_and_Genre] where id=" + articleId;
                        // The query is keyed by articleId.
                        DataTable dt = db.Query(sqlstr).GetTable();
                        // genre starts as an empty instance, so with no row the genre-filtered
                        // magazine branch below still runs.
                        Elsavel.Data.Genre genre = new Elsavel.Data.Genre();
                        if (dt.Rows.Count > 0)
                        {
                            int genre_id = dt.Rows[0]["genre_id"].ToInt();
                            // ToGenre may return null, which sends the magazine list to the
                            // unfiltered branch.
                            genre = DataTableExtensionsGenre.ToGenre(db.Get(genre_id));
                            articleItem.genre = genre;
                            // A found genre's name becomes ListingpageDisplayName.
                            if (genre != null) ListingpageDisplayName = articleItem.genre.display_name_headline;
                        }
                        //</PortalCategoryDisplay>

                        //<TrendingVideos>
                        SyroVia.Web.VideoController portalVideoService = new SyroVia.Web.VideoController();
                        // Portal trending videos use a fixed tag id list and take items from page
                        // 1.
                        String portalVideoTags = "361646";
                        if (website.website_type.ToLowerInvariant() == "magazinepremium")
                            portalVideoTags += ",392217";
                        // The number of videos is take, the listing page size set at the top.
                        List<Elsavel.Data.Video> trendingVideoList = portalVideoService.GetRecentVideos(website, take, 1, "", "", "", portalVideoTags);
                        // The list is used only when non-empty and its first entry is not
                        // "FAILED".
                        if (trendingVideoList.Safe().Any() && trendingVideoList[0].cms_name != "FAILED")
                        {
                            TrendingVideos.IsMicroSite = false;
                            TrendingVideos.TrendingVideoList = trendingVideoList;
                            TrendingVideos.Visible = true;
                        }
                        //</TrendingVideos>

                        //<TrendingArticlesByGenre>
                        List<Elsavel.Data.Genre> genres = website.genres;
                        // A site without genres hides the trending-by-genre control.
                        if (genres == null || genres.Count == 0)
                            TrendingArticlesByGenre.Visible = false;
                        else
                        {
                            // Each trending list from the portal home page is passed on only when
                            // it has items.
                            TrendingArticlesByGenre.genre_List = genres;
                            if (portalHomePage.Trending_Hunting_Articles.Safe().Any())
                                TrendingArticlesByGenre.TrendingHuntingArticles = portalHomePage.Trending_Hunting_Articles;
                            if (portalHomePage.Trending_Fishing_Articles.Safe().Any())
                                TrendingArticlesByGenre.TrendingFishingArticles = portalHomePage.Trending_Fishing_Articles;
                            if (portalHomePage.Trending_Shooting_Articles.Safe().Any())
                                TrendingArticlesByGenre.TrendingShootingArticles = portalHomePage.Trending_Shooting_Articles;
                            if (portalHomePage.Trending_Adventure_Articles.Safe().Any())
                                TrendingArticlesByGenre.TrendingAdventureArticles = portalHomePage.Trending_Adventure_Articles;
                            if (portalHomePage.Trending_Conservation_Articles.Safe().Any())
                                TrendingArticlesByGenre.TrendingConservationArticles = portalHomePage.Trending_Conservation_Articles;
                            // The control is shown once the site has genres, even if no trending
                            // list was passed.
                            TrendingArticlesByGenre.Visible = true;
                        }
                        //</TrendingArticlesByGenre>

                        //<SubscribeMagazines>
                        SubscribeMagazineControl.Visible = false;
                        // feed_url may hold several feeds separated by ";"; only the first is
                        // read. Example: "a;b" uses "a".
                        string magazineFeedUrls = website.portal_homepage.feed_url;
                        string[] magazineFeeds = StringExtensions.Split(magazineFeedUrls, ";");
                        if (magazineFeeds != null && magazineFeeds.Length != 0)
                        {
                            // An empty or null feed hides the subscribe control, mid ad and
                            // get-magazine section.
                            List<MagazineFeed> feedMagazines = GetPortalMagazinesListingFeed(magazineFeeds[0]);
                            if (feedMagazines == null || feedMagazines.Count == 0)
                            {
                                mid_ad.Visible = false;
                                getmagazineSection.Visible = false;
                                SubscribeMagazineControl.Visible = false;
                            }
                            else
                            {
                                // With a genre, only magazines whose comma-separated genre list
                                // contains its name, compared case-insensitively, are shown.
                                if (genre != null)
                                {
                                    //only the magazines of the article's genre
                                    List<MagazineFeed> genreMagazines = new List<MagazineFeed>();
                                    // A magazine listing the same genre twice is added twice.
                                    foreach (MagazineFeed feedMagazine in feedMagazines)
                                    {
                                        string[] feedGenres = StringExtensions.Split(feedMagazine.genre, ",");
                                        foreach (string feedGenre in feedGenres)
                                        {
                                            if (feedGenre.ToLowerInvariant() == genre.display_name_headline.ToLowerInvariant())
                                            {
                                                genreMagazines.Add(feedMagazine);
                                            }
                                        }
                                    }
                                    SubscribeMagazineControl.FeedMagazines = genreMagazines;
                                    SubscribeMagazineControl.Visible = true;
                                    // The headline names the genre, for example "<strong>Fishing
                                    // Magazines</strong>".
                                    GetMagazineHeadline = StringExtensions.Plug("<strong>{0} Magazines</strong>", genre.display_name_headline);
                                    SubscribeMagazineControl.cssClass = "caro-item";
                                    SubscribeMagazineControl.ActionType = "subscribe";
                                }
                                else
                                {
                                    // Without a genre all feed magazines are shown under a plain
                                    // "Magazines" heading.
                                    SubscribeMagazineControl.FeedMagazines = feedMagazines;
                                    SubscribeMagazineControl.Visible = true;
                                    GetMagazineHeadline = "<strong>Magazines</strong>";
                                    SubscribeMagazineControl.cssClass = "caro-item";
                                    SubscribeMagazineControl.ActionType = "subscribe";
                                }
                                // Shown whichever branch ran.
                                SubscribeMagazineControl.Visible = true;
                            }
                        }
                        else
                        {
                            // Split returned nothing usable, so the subscribe control, mid ad and
                            // get-magazine section are hidden.
                            mid_ad.Visible = false;
                            getmagazineSection.Visible = false;
                            SubscribeMagazineControl.Visible = false;
                        }
                        //</SubscribeMagazines>

                        //<RecommendedArticles List>
                        List<ArticleListing> recapts = portalHomePage.Recommended_Articles?.ToList();
                        // Portals show at most five shuffled recommended articles, or hide the
                        // section when the home page has none.
                        if (recapts == null || recapts.Count() == 0)
                            RecommendedArticlesPortal.Visible = false;
                        else
                        {
                            // Shuffle works on the copy made by ToList, leaving the cached list's
                            // order unchanged.
                            recapts.Shuffle();
                            // Take(5) keeps at most five.
                            List<ArticleListing> articles = recapts.ToList().Take(5).ToList();
                            RecommendedArticlesPortal.ArticleListingData = articles;
                            RecommendedArticlesPortal.Visible = true;
                        }
                    }

                    //<BREADCRUMB>
                    if (articleItem.parent_website != null && articleItem.parent_website != "" && articleItem.parent_website_url != null && articleItem.parent_website_url != "")
                    {
                        // Runs only when a parent website name and url were recorded earlier; the
                        // row whose domain column equals parent_website supplies the display name
                        // and origin site.
                        DataTable parentWebsites = db.Sproc("CompassDropdown_GetlistOfParentWebsites").GetTable();
                        // Stays "" when no row matches, leaving the "READ THE FULL STORY ON"
                        // button without a site name.
                        string _domainname = "";
                        // Scheme for the canonical URL; "http" unless the http_status setting
                        // supplies another value.
                        string geturlprefix = "http";
                        // Stays 0 when no row matches, which makes the noindex check below true.
                        int websitecounter = 0;
                        foreach (DataRow dr in parentWebsites.Rows)
                        {
                            // Rows are compared on exact string equality; the loop stops at the
                            // first match.
                            if (dr["domain"].ToString() == articleItem.parent_website)
                            {
                                // The HTML entity for an apostrophe is turned back into a plain
                                // apostrophe.
                                _domainname = dr["name"].ToString().Replace("&#39;", "'");
                                websitecounter = articleItem.website;

                                //Setting canonical to parent if orign url doesn't match child site url
                                WebsiteController wc = new WebsiteController();
                                // The origin website record; ws[0] is its first entry.
                                Elsavel.Data.Website[] ws = wc.Get(websitecounter);

                                // A parent URL that does not contain the origin site's url marks
                                // the canonical as external.
                                if (!articleItem.parent_website_url.Contains(ws[0].url))
                                {
                                    is_External_canonical = 1;
                                }

                                // The count check uses the origin site's settings, while the
                                // http_status value is read from groupSettings.
                                List<GroupSetting> grpsettings = GetGroupSettings(ws[0].settings_key);
                                if (grpsettings.Count > 0)
                                {
                                    GroupSetting gspage = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "http_status".ToUpper());
                                    // A missing http_status setting keeps "http".
                                    geturlprefix = gspage == null ? "http" : gspage.Value.ToString();
                                }
                                // Only the first matching row is used.
                                break;
                            }
                        }
                        //<METAGENERAL>
                        if (articleItem.keywords.IsSet()) metaTags.Keywords = articleItem.keywords;
                        //<METAKeywords>

                        //<METATemplate>
                        metaTags.Template = StringExtensions.Plug("/editorial_single.aspx?article-id={0}", articleId);
                        //< / METATemplate>

                        //<METACanonicalURL>
                        metaTags.CanonicalURL = geturlprefix + "://" + Regex.Replace(articleItem.parent_website_url, "^(https?:)?//", "", RegexOptions.IgnoreCase);
                        //< / METACanonicalURL>

                        //<METAURL>
                        metaTags.URL = metaTags.CanonicalURL;

                        //<METADescription>
                        metaTags.Description = articleItem.meta_description;

                        //<METAMetaTeaser>
                        metaTags.Teaser = (articleItem.teaser.ToLowerInvariant() == articleItem.meta_description.ToLowerInvariant() ? "" : articleItem.teaser);

                        //<METATitle>
                        metaTags.Title = articleItem.meta_title.ToNonSpecialCharacters();

                        //<METAPhotoURL>
                        metaTags.PhotoURL = photoUrl.ReplaceHttpWithSlashSlash();

                        //APPLY DISPLAY MAX IMAGE PREVIEW TO TIMES SQUARE IMAGES ONLY
                        if (photoUrl != null && photoUrl.Length > 0 && Path.GetFileName(photoUrl).Contains(maxImagePreviewMatchValue))
                        {
                            // Uses the same photoUrl check as the first meta block.
                            metaTags.DisplayMaxImagePreview = true;
                        }

                        //<METAStartPublishDate>
                        metaTags.StartPublishDate = articleItem.startpublishdate.ToString();

                        //<METAContentType>
                        metaTags.ContentType = "Article";

                        // Noindex unless the article belongs to this site and to the matched row's
                        // site; when no row matched, websitecounter 0 forces noindex.
                        if (articleItem.website != websiteID || articleItem.website != websitecounter)
                            metaTags.DisplayNoIndex = true;
                        else
                        {
                            // Indexed only when both ids match.
                            metaTags.DisplayNoIndex = false;
                        }

                        // <AMP>
                        ampgroupsetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "use_amp_pages".ToUpper());

                        // Same AMP rule as the first meta block, now applied to the rewritten
                        // story.
                        if (ampgroupsetting != null && ampgroupsetting.Value == "on" && articleItem.story.IndexOf("<table ") < 0)
                            metaTags.ampLinkURL = http_or_https + StringExtensions.Plug("://{0}{1}", website.url, StringExtensions.Plug("/ampeditorial/{0}/{1}", h.CleanUpFriendlyURL(articleItem.friendly_url, articleItem.link_headline), articleItem.id));
                        else
                            metaTags.ampLinkURL = "";
                        // </AMP>

                        //</METAGeneral>
                        ((dynamic)Master).SiteMetaTags = metaTags;

                        // The article's parent URL becomes the canonical URL just built, so the
                        // read-more button below links to it.
                        articleItem.parent_website_url = metaTags.CanonicalURL;

                        // The read-more button links to the parent URL and names the matched site.
                        string contidnueReading = StringExtensions.Plug("<p><a href=\"{0}\" class=\"btn read-more track\" target=\"_blank\" data-name=\"Link to Read More\"> READ THE FULL STORY ON {1}</a></p>", articleItem.parent_website_url.ToString(), _domainname.ToString());

                        // Portals use a full-width "Continue Reading" button instead.
                        if (website.website_type.ToLowerInvariant() == "portal")
                            contidnueReading = StringExtensions.Plug("<p><a href=\"{0}\" class=\"btn read-more track {2}\" target=\"_blank\" data-name=\"Link to Read More\">Continue Reading</a></p>", articleItem.parent_website_url.ToString(), _domainname.ToString(), (website.website_type.ToLowerInvariant() == "portal" ? "btn-full-width" : ""));

                        // The button is appended only for an external canonical whose
                        // website_content_source is "2".
                        if(is_External_canonical == 1 && articleItem.website_content_source.ToUpper() == "2")
                        {
                            // Appended to the end of the story.
                            articleItem.story = articleItem.story + contidnueReading;
                        }

                    }
                    //< / BREADCRUMB>
                    //Overwrite the REASUBtype when there a subcontenttype and a topic
                    if (reasubcontenttype != null)
                    {
                        // The sub type's name wins over the content type's for the listing title.
                        ListingTitle = reasubcontenttype.display_name_headline;
                    }
                    else if (reacontenttype != null)
                    {
                        // Used only when there is no sub type.
                        ListingTitle = reacontenttype.display_name_headline;
                    }

                    /* 
                     * AKAMAI CHANGES --> Reassigned the values of AD Tag in respective articleItem, as the value of AD Tag was getting overridden by SetLatestFromItems
                     */
                    if (articleItem != null)
                    {
                        // The list set here is no longer read by the ad selection, which ran
                        // earlier.
                        articleItem.ad_tag_list = website.ad_tag_display_defaults;
                    }

                    // A headline of "Error" replaces the headline and story with "No Article
                    // Found".
                    if (articleItem.display_name_headline == "Error")
                    {
                        // Both fields get the same replacement text.
                        articleItem.display_name_headline = "No Article Found";
                        articleItem.story = "No Article Found";
                    }

                    ///<PostStory>********************************/
                    if (use_latest_item )
                    {
                        //take base story then control
                        //remove content from this article after 700 words safely after a character break </p>
                        string truncatedarticleofset = articleItem.story.TruncateTeaser(700);

                        //Please note if we have <a we need to honor the closing </a> 
                        if (truncatedarticleofset.Contains("<a ") && (!truncatedarticleofset.Contains("</a>")))
                        {
                            // Each check cuts the teaser before the first opening tag of a kind
                            // when no closing tag of that kind remains. The "indx > 0" test leaves
                            // a tag at position 0 in place.
                            int indx = truncatedarticleofset.IndexOf("<a ");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        // These checks catch a truncation ending in the tag name followed by
                        // "...".
                        if (truncatedarticleofset.EndsWith("<a..."))
                        {
                            int indx = truncatedarticleofset.IndexOf("<a...");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        // Same pattern for list items.
                        if (truncatedarticleofset.Contains("<li ") && (!truncatedarticleofset.Contains("</li>")))
                        {
                            int indx = truncatedarticleofset.IndexOf("<li ");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.EndsWith("<li..."))
                        {
                            int indx = truncatedarticleofset.IndexOf("<li...");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }

                        // Same pattern for unordered lists.
                        if (truncatedarticleofset.Contains("<ul ") && (!truncatedarticleofset.Contains("</ul>")))
                        {
                            int indx = truncatedarticleofset.IndexOf("<ul ");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.Contains("<ul..."))
                        {
                            int indx = truncatedarticleofset.IndexOf("<ul...");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }

                        // Same pattern for ordered lists.
                        if (truncatedarticleofset.Contains("<ol ") && (!truncatedarticleofset.Contains("</ol>")))
                        {
                            int indx = truncatedarticleofset.IndexOf("<ol ");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.Contains("<ol..."))
                        {
                            int indx = truncatedarticleofset.IndexOf("<ol...");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }

                        // Same pattern for spans.
                        if (truncatedarticleofset.Contains("<span ") && (!truncatedarticleofset.Contains("</span>")))
                        {
                            int indx = truncatedarticleofset.IndexOf("<span ");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.EndsWith("<span..."))
                        {
                            int indx = truncatedarticleofset.IndexOf("<span...");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }

                        // Same pattern for figures.
                        if (truncatedarticleofset.Contains("<figure") && (!truncatedarticleofset.Contains("</figure>")))
                        {
                            int indx = truncatedarticleofset.IndexOf("<figure");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.EndsWith("<figure..."))
                        {
                            int indx = truncatedarticleofset.IndexOf("<figure...");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }

                        // Same pattern for figure captions.
                        if (truncatedarticleofset.Contains("<figcaption") && (!truncatedarticleofset.Contains("</figcaption>")))
                        {
                            int indx = truncatedarticleofset.IndexOf("<figcaption");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.EndsWith("<figcaption..."))
                        {
                            int indx = truncatedarticleofset.IndexOf("<figcaption...");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.Contains("<img ") && (!truncatedarticleofset.Contains("</>")))
                        {
                            int indx = truncatedarticleofset.IndexOf("<img ");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.EndsWith("<img..."))
                        {
                            int indx = truncatedarticleofset.IndexOf("<img...");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }

                        // Same pattern for scripts.
                        if (truncatedarticleofset.Contains("<script ") && (!truncatedarticleofset.Contains("</script>")))
                        {
                            int indx = truncatedarticleofset.IndexOf("<script ");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.EndsWith("<script..."))
                        {
                            int indx = truncatedarticleofset.IndexOf("<script...");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        // A teaser that ends exactly with this div opening is cut before it.
                        if (truncatedarticleofset.EndsWith("<div id='teads'>"))
                        {
                            int indx = truncatedarticleofset.IndexOf("<div id='teads'>");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.EndsWith("<p>"))
                        {
                            int indx = truncatedarticleofset.IndexOf("<p>");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        // An unclosed h3 cuts the teaser before the first "<h3>".
                        if (truncatedarticleofset.Contains("<h3>") && (!truncatedarticleofset.Contains("</h3>")))
                        {
                            int indx = truncatedarticleofset.IndexOf("<h3>");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.EndsWith("<h2>") && (!truncatedarticleofset.Contains("</h2>")))
                        {
                            int indx = truncatedarticleofset.IndexOf("<h2>");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }
                        if (truncatedarticleofset.EndsWith("<h1>") && (!truncatedarticleofset.Contains("</h1>")))
                        {
                            int indx = truncatedarticleofset.IndexOf("<h1>");
                            if (indx > 0)
                                truncatedarticleofset = truncatedarticleofset.Substring(0, indx);
                        }

                        // website_id is the article's owning site, used to load the origin record
                        // for the read-more link.
                        int website_id = articleItem.website;

                        // A first canonical value; it is replaced with the origin site's URL when
                        // that branch runs.
                        metaTags.CanonicalURL = http_or_https + "/" + FormatEditorialLink(articleItem);
                        // The origin site's record supplies its url and display name for the link
                        // and the canonical URL.
                        Elsavel.Data.Website _wsrit = DataTableExtensionsWebsite.ToWebsite(db.Get(website_id));
                        // utm_source normally names this site's url.
                        string _start_for_link = websiteUrl;
                        //for portal substitute the originating websiteurl for the portal site
                        //this is required to track read more on portal sites.
                        if (website.website_type.ToLowerInvariant() == "portal")
                        {
                            // Portals put a fixed network host in utm_source so read-more clicks
                            // from portals are tracked.
                            _start_for_link = "www.portal-network.example";

                        }

                        string _read = "";
                        if (_wsrit != null || articleItem.website != websiteID)
                        {
                            // Example: "//" + origin url + "/path" + "?utm_source=" + source +
                            // "&utm_medium=partial_share".
                            string _contineTolink = "//" + _wsrit.url + FormatEditorialLink(articleItem) + "?utm_source=" + _start_for_link + "&utm_medium=partial_share";
                            // The button names the origin site; portals use the full-width
                            // "Continue Reading" variant.
                            _read = StringExtensions.Plug("<div class=\"has-read-more\"><a href=\"{0}\" class=\"btn read-more track\" target=\"_blank\" data-name=\"Link to Read More\">READ THE FULL STORY ON {1}</a></div>", _contineTolink, _wsrit.display_name_headline);
                            if (website.website_type.ToLowerInvariant() == "portal" )
                                _read = StringExtensions.Plug("<p><a href=\"{0}\" class=\"btn read-more track {2}\" target=\"_blank\" data-name=\"Link to Read More\">Continue Reading</a></p>", _contineTolink, _wsrit.display_name_headline, (website.website_type.ToLowerInvariant() == "portal" ? "btn-full-width" : ""));
                            // The canonical URL points at the origin site's copy of the article.
                            metaTags.CanonicalURL = http_or_https + "://" + _wsrit.url + "/" + FormatEditorialLink(articleItem);
                        }

                        // The story becomes the trimmed teaser plus the read-more block.
                        articleItem.story = truncatedarticleofset + _read;

                        // Noindex unless the article belongs to this site and to the origin
                        // record.
                        if (articleItem.website != websiteID || articleItem.website != _wsrit.id)
                            metaTags.DisplayNoIndex = true;
                        else
                            metaTags.DisplayNoIndex = false;
                        
                        // The template stays the editorial_single URL with the article id.
                        metaTags.Template = StringExtensions.Plug("/editorial_single.aspx?article-id={0}", articleId);
                        //< / METATemplate>

                        //<METACanonicalURL>
                        metaTags.URL = metaTags.CanonicalURL;

                        //<METADescription>
                        metaTags.Description = "";

                        //<METAMetaTeaser>
                        metaTags.Teaser = "";

                        //<METATitle>
                        metaTags.Title = articleItem.meta_title.ToNonSpecialCharacters();

                        //<METAPhotoURL>
                        metaTags.PhotoURL = "";

                        //<METAContentType>
                        metaTags.StartPublishDate = articleItem.startpublishdate.ToString();

                        // AMP for POS articles
                        ampgroupsetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "use_amp_pages".ToUpper());

                        // Same AMP rule as the other blocks, checked against the truncated story.
                        if (ampgroupsetting != null && ampgroupsetting.Value == "on" && articleItem.story.IndexOf("<table ") < 0)
                            metaTags.ampLinkURL = http_or_https + StringExtensions.Plug("://{0}{1}", website.url, StringExtensions.Plug("/ampeditorial/{0}/{1}", h.CleanUpFriendlyURL(articleItem.friendly_url, articleItem.link_headline), articleItem.id));
                        else
                            metaTags.ampLinkURL = "";
                        // End - AMP for POS articles

                        ((dynamic)Master).SiteMetaTags = metaTags;
                    }
                    //< / POST STORY>

                    ///<ARTILCE BODY - REMOVE EMPTY P TAGS>*********************/
                    articleItem.story = RemoveemptyPTags(articleItem.story.StripCuteEditor());
                    ///</ARTILCE BODY - REMOVE EMPTY P TAGS>********************* 

                    /////<INARTICLEAD>****************************/
                    if (website.website_type.ToLowerInvariant() == "magazinepremium")
                    {

                        //the adpos_righta_mobile tag is before the insrtion so we dont do 0
                        string adpos_righta_mobile_div = "<div class='center adpos_rightA_mobile  mobile-only'>\r\n" +
                                            "                                <div class='ad-inline'>\r\n" +
                                            "                                    <div class='advertisement-label'>Advertisement</div>\r\n" +
                                            "                                    <div id='adpos_rightA_mobile' aria-label='Advertisement'>\r\n" +
                                            "                                        <script>\r\n" +
                                            "                                            googletag.cmd.push(function () { googletag.display('adpos_rightA_mobile'); });\r\n" +
                                            "                                        </script>\r\n" +
                                            "                                    </div>\r\n" +
                                            "                                </div>\r\n" +
                                            "                                </div>";
                        // Each premium slot is inserted with InsertInArticleAdTags after "</p>";
                        // the mobile A slot has no placeholder and uses 1.
                        string paragraphEnd = "</p>";
                        // The returned story replaces the old one before the next slot is
                        // inserted.
                        articleItem.story = InsertInArticleAdTags(adpos_righta_mobile_div, paragraphEnd, "", 1, articleItem.story);

                        //the adpost_C tag is before the insertion so we dont do 0
                        string adpos_rightc_div = "<div class='center adpos_rightC' v-if=\"auth == 'anon'\" id='mp_adpos_rightC' >\r\n" +
                                            "                                    <div class='ad-inline'>\r\n" +
                                            "                                        <div class='advertisement-label'>Advertisement</div>\r\n" +
                                            "                                        <div id= 'adpos_rightC' >\r\n" +
                                            "                                            <script>\r\n" +
                                            "                                            googletag.cmd.push(function() {googletag.display('adpos_rightC');});\r\n" +
                                            "                                            </script>\r\n" +
                                            "                                        </div>\r\n" +
                                            "                                    </div>\r\n" +
                                            "                                    </div>\r\n" +
                                            "                                        <br>";

                        // The C slot uses the "[adpos_rightC]" placeholder and 4.
                        paragraphEnd = "</p>";
                        var realadpostingloc = "[adpos_rightC]";
                        // Inserted into the story that already has the mobile A slot.
                        articleItem.story = InsertInArticleAdTags(adpos_rightc_div, paragraphEnd, realadpostingloc, 4, articleItem.story);

                        //the adpos_rightD tag is before the insertion point so we dont do 0
                        string adpos_rightd_div = "<div class='center adpos_rightD' v-if=\"auth == 'anon'\" id='mp_adpos_rightD'>\r\n" +
                                            "                                    <div class='ad-inline'>\r\n" +
                                            "                                        <div class='advertisement-label'>Advertisement</div>\r\n" +
                                            "                                        <div id= 'adpos_rightD' >\r\n" +
                                            "                                            <script>\r\n" +
                                            "                                            googletag.cmd.push(function() {googletag.display('adpos_rightD');});\r\n" +
                                            "                                            </script>\r\n" +
                                            "                                        </div>\r\n" +
                                            "                                    </div>\r\n" +
                                            "                                    </div>\r\n" +
                                            "                                        <br>";
                        // The D slot uses the "[adpos_rightD]" placeholder and 8.
                        paragraphEnd = "</p>";
                        realadpostingloc = "[adpos_rightD]";
                        // The last premium insertion before the placeholders are cleared.
                        articleItem.story = InsertInArticleAdTags(adpos_rightd_div, paragraphEnd, realadpostingloc, 8, articleItem.story);

                        // Any placeholder still in the story is removed so no bracketed text shows
                        // on premium pages.
                        articleItem.story = articleItem.story.Replace("[teads]", "");
                        articleItem.story = articleItem.story.Replace("[revealad]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightA]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightB]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightC]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightD]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightE]", "");

                    }



                    //<AdPlacementMagazine>//
                    if (website.website_type.ToLowerInvariant() == "magazine")
                    {
                        // AdControl1's Story text names the ad slots the header defines; each
                        // in-article slot gets its markup only when that text contains the slot
                        // name.
                        AdControl control = (SyroVia.Controls.AdControl)(Extensions.FindControlInControl("AdControl1", this.Page));

                        //adpos_righta for magazine is the teads ad
                        string adpos_rightA_div = "<div id='div-gpt-ad-1633457242956-0'>\r\n" +
                                            "                                    <script type='text/javascript'>\r\n" +
                                            "                                    googletag.cmd.push(function() { googletag.display('div-gpt-ad-1633457242956-0'); });\r\n" +
                                            "                                    </script>\r\n" +
                                            "                                    </div><br>";
                        // Magazine slots are also placed after paragraph ends.
                        var paragraphEnd = "</p>";

                        // A story with the in-page gallery slider skips the slot unless it holds
                        // this placeholder.
                        var realadpostingloc = "[teads]";
                        // The insertion runs when there is no in-page gallery, or when the
                        // placeholder is present.
                        if (!articleItem.story.Contains("<div class='slick-slider caro sync-images in-page-gallery'>") || articleItem.story.Contains(realadpostingloc))
                        {
                            // Without the slot in the header, an empty string is passed instead of
                            // ad markup.
                            if (control != null && control.Story.Contains("teads"))
                                articleItem.story = InsertInArticleAdTags(adpos_rightA_div, paragraphEnd, realadpostingloc, 4, articleItem.story);
                            else
                                articleItem.story = InsertInArticleAdTags("", paragraphEnd, realadpostingloc, 4, articleItem.story);
                        }
                        //inject in Article Ad Left_B * Reveal*
                        string adpos_rightB_div = "<div id='reveal'>\r\n" +
                                                    "                                            <script type='text/javascript'>\r\n" +
                                                    "                                                googletag.cmd.push(function () { googletag.display('reveal'); });\r\n" +
                                                    "                                            </script>\r\n" +
                                                    "                                        </div><br>";
                        //HTML for Special Interest Ad
                        ListingPage current_listing = lp;
                        // A listing page with a "Specialty Promo" replaces the reveal ad markup
                        // with the promo's HTML between rules.
                        if (current_listing.id > 0)
                        {
                            // The promo is read with the page cache duration; 35 is passed as the
                            // last argument.
                            Elsavel.Data.Promo promoForListingPage = DataTableExtensionsPromo.ToPromo(db.GetRelatedCached(Elsavel.Data.Promo.Category, current_listing.id, DateTime.Now.AddSeconds(cacheSeconds), 35));
                            if (promoForListingPage.IsSet())
                            {
                                // Only the "Specialty Promo" type replaces the reveal markup.
                                if (promoForListingPage.promotype == "Specialty Promo")
                                {
                                    adpos_rightB_div = StringExtensions.Plug("<hr /><div id='specialpromo'>\r\n" +
                                                                                "                                        {0}\r\n" +
                                                                                "                                        </div><hr />", promoForListingPage.html);
                                }
                            }
                        }
                        // The reveal slot uses the "[revealad]" placeholder and 5.
                        paragraphEnd = "</p>";
                        realadpostingloc = "[revealad]";
                        // Same gallery and placeholder rule as the first slot.
                        if (!articleItem.story.Contains("<div class='slick-slider caro sync-images in-page-gallery'>") || articleItem.story.Contains(realadpostingloc))
                        {
                            if (control != null && control.Story.Contains("reveal"))
                                articleItem.story = InsertInArticleAdTags(adpos_rightB_div, paragraphEnd, realadpostingloc, 5, articleItem.story);
                            else
                                articleItem.story = InsertInArticleAdTags("", paragraphEnd, realadpostingloc, 5, articleItem.story);
                        }
                        //inject video player or  in Article Ad Left_C
                        string adpos_rightC_div = "";
                        //if there is already a video player in the story

                        string adpos_rightC_div_check_1 = "<div class='full-video'>";
                        string adpos_rightC_div_check_2 = "<div class=\"full-video\">";
                        string adpos_rightC_div_check_3 = "<div id='akamai-media-player'>";
                        string adpos_rightC_div_check_4 = "<div id=\"akamai-media-player\">";
                        // Plain ad markup is used when the article has a related video, the story
                        // already holds a player div in either quote style, the article is
                        // sponsored, or no_popup_player is 1. Otherwise the slot gets a video
                        // player.
                        if (!(articleItem.video == null && !articleItem.story.Contains(adpos_rightC_div_check_1) && !articleItem.story.Contains(adpos_rightC_div_check_2) && !articleItem.story.Contains(adpos_rightC_div_check_3) && !articleItem.story.Contains(adpos_rightC_div_check_4) && isSponsored !=1) || articleItem.no_popup_player == 1)
                        {
                            adpos_rightC_div = "<div class='center adpos_rightC'> \r\n" +
                                                "                                                <div class='advertisement-label'>Advertisement</div>\r\n" +
                                                "                                                <div id='adpos_rightC'>\r\n" +
                                                "                                                    <script type='text/javascript'>\r\n" +
                                                "                                                        googletag.cmd.push(function() { \r\n" +
                                                "                                                        googletag.display('adpos_rightC'); });\r\n" +
                                                "                                                    </script>\r\n" +
                                                "                                                </div>\r\n" +
                                                "                                            </div>\r\n" +
                                                "                                        <br>";
                        }
                        else
                        {
                            // Without iframe mode the slot gets the pop-out player markup and the
                            // player container is shown.
                            if (!showVideoIframe)
                            {
                                adpos_rightC_div = "<hr /><div id=\"videowrapper\" class=\"related-video-container\" runat=\"server\" aria-label=\"Video Pop Out\" >\r\n                                            <div class=\"video-container\">\r\n                                                <h5 class=\"related-video-title highlight\">Video That May Interest You</h5>\r\n                                                <div class=\"full-video popout\">\r\n                                                    <span onclick=\"closeModal('.full-video')\" class=\"close\" style=\"display: none;\">&times;</span>\r\n                                                    <div id=\"akamai-media-player\"></div>\r\n                                                </div>\r\n                                            </div>\r\n                                        </div>\r\n                                         <br /><hr /><br />";
                                // The container shown for the pop-out script player.
                                videoPlayerControlDiv.Visible = true;
                            }
                            else
                            {
                                //content for the iframe player
                                if (videoIframeURL == null && sc.Safe().Any())
                                    adpos_rightC_div = StringExtensions.Plug("<!--  VIDEO PLAYER IFRAME CONTROL ad position-->\r\n" +
                                                "                                            <div class=\"full-video video-detail-player\" runat=\"server\" id=\"VideoPlayerDivIframe\" aria-label=\"Main Video Content\">\r\n" +
                                                "                                                <h5 class=\"related-video-title highlight\">Video That May Interest You</h5>\r\n" +
                                                "                                                <div class=\"frame-video hero-video popout-video auto-play\">\r\n" +
                                                "                                                    <span class=\"close\" style=\"display:none;\">&times;</span>\r\n" +
                                                "                                                    <iframe class='lazy-frame video-check lazy' data-src='{1}'\r\n" +
                                                "                                                            data-media-src='/Video_iframeV9.aspx?vid={0}&autoplay=true&ad-tag-video-id={1}'></iframe>\r\n" +
                                                "                                                </div>\r\n" +
                                                "                                            </div><br /><hr /><br />", sc[0].id, sc[0].hero_image_url);
                                else
                                    adpos_rightC_div = "<div class='center adpos_rightC'> \r\n" +
                                                "                                                    <div class='advertisement-label'>Advertisement</div>\r\n" +
                                                "                                                    <div id='adpos_rightC'>\r\n" +
                                                "                                                        <script type='text/javascript'>\r\n" +
                                                "                                                            googletag.cmd.push(function() { \r\n" +
                                                "                                                            googletag.display('adpos_rightC'); });\r\n" +
                                                "                                                        </script>\r\n" +
                                                "                                                    </div>\r\n" +
                                                "                                                </div>\r\n" +
                                                "                                            <br/><br />";
                            }
                        }

                        // The C slot uses the "[adpos_rightC]" placeholder and 9.
                        realadpostingloc = "[adpos_rightC]";
                        if (!articleItem.story.Contains("<div class='slick-slider caro sync-images in-page-gallery'>") || articleItem.story.Contains(adpos_rightC_div))
                        {
                            if (control != null && control.Story.Contains("adpos_rightC"))
                            {
                                // Inserted only when the header defines adpos_rightC.
                                articleItem.story = InsertInArticleAdTags(adpos_rightC_div, paragraphEnd, realadpostingloc, 9, articleItem.story);
                                if (adpos_rightC_div.Contains("full-video popout"))
                                {
                                    // The script video player is shown only when the pop-out
                                    // markup was inserted.
                                    VideoPlayerJSControl1.Visible = true;
                                }
                            }
                            else
                                articleItem.story = InsertInArticleAdTags("", paragraphEnd, realadpostingloc, 9, articleItem.story);
                        }
                        //inject in Article Ad Left_D *Right Rail Sticky*
                        //reinsert if Rail Left pops it off story
                        string adpos_rightD_div = "<div class='center adpos_rightD'>\r\n" +
                                                    "                                                <div class='advertisement-label'>Advertisement</div>\r\n" +
                                                    "                                                <div id='adpos_rightD'>\r\n" +
                                                    "                                                    <script type='text/javascript'>\r\n" +
                                                    "                                                        googletag.cmd.push(function() { \r\n" +
                                                    "                                                        googletag.display('adpos_rightD'); });\r\n" +
                                                    "                                                    </script>\r\n" +
                                                    "                                                </div>\r\n" +
                                                    "                                            </div>\r\n" +
                                                    "                                        <br>";
                        // The D slot uses the "[adpos_rightD]" placeholder and 12.
                        realadpostingloc = "[adpos_rightD]";
                        // The recommended articles container carries the article id, website id
                        // and listing id for the page's script, asking for four randomized
                        // articles.
                        string recapts_div = StringExtensions.Plug("<!-- Recommended articles -->\r\n" +
                                        "                                    <div id='MainContent_article_list_left' class='single-article-recommendation padding-bottom'>\r\n" +
                                        "                                            <!-- <a href = '#' class='mobile-pager prev flex-center' data-pager-direction='reverse'>\r\n" +
                                        "                                            <span class='icon-arrow-left primary'></span>\r\n" +
                                        "                                            </a> -->\r\n" +
                                        "                                        <div class='article-list in-page-articles' id='article-list' data-main-article-id='{0}' data-website-id='{1}' data-page='1' data-take='4' data-show-id='0' \r\n" +
                                        "                                            data-listing-id='{2}' data-randomize='true'>\r\n" +
                                        "                                            <h2><span>Recommended</span></h2>\r\n" +
                                        "                                        </div>\r\n" +
                                        "                                    </div>\r\n" +
                                        "                                    <!-- END: Recommended articles -->", articleItem.id, websiteID, mainMenuId);
                        // A story with the in-page gallery slider gets neither the D slot nor the
                        // recommendations.
                        if (!articleItem.story.Contains("<div class='slick-slider caro sync-images in-page-gallery'>"))
                        {

                            //reinsert if Rail Left pops it off story      
                            if (control != null && control.Story.Contains("adpos_rightD"))
                            {
                                if (recommendInStory != null && recommendInStory != "0")
                                {
                                    // With recommendations enabled, they are placed before the D
                                    // ad in the same insertion.
                                    adpos_rightD_div = recapts_div + adpos_rightD_div;
                                }


                                // Inserted with the D placeholder and 12.
                                articleItem.story = InsertInArticleAdTags(adpos_rightD_div, paragraphEnd, realadpostingloc, 12, articleItem.story);
                            }
                            else
                            {
                                // Without the D slot in the header, only the recommendations are
                                // inserted, or an empty string when they are off.
                                if (recommendInStory != null && recommendInStory != "0")
                                    articleItem.story = InsertInArticleAdTags(recapts_div, paragraphEnd, realadpostingloc, 12, articleItem.story);
                                else
                                    articleItem.story = InsertInArticleAdTags("", paragraphEnd, realadpostingloc, 12, articleItem.story);
                            }
                        }
                        /*****/
                        int inStoryAdInt = 5;
                        // counter counts inserted slots and picks the slot name suffix
                        // alpha[counter]; the loop stops after nine.
                        int counter = 0;
                        int daIndex = 0;
                        int pCount = 0;
                        string inStEl = "";
                        int video_entry = 0;
                        // Scanning starts at index 20 and checks every fifth index (20, 25, 30,
                        // …); the length is re-read as the story grows.
                        for (int i = 20; i < articleItem.story.Length; i++)
                        {
                            if ((i % inStoryAdInt) == 0)
                            {
                                // A slot is tried only when the header defines adpos_right plus
                                // the suffix.
                                if (control != null && counter <= 9 && control.Story.Contains("adpos_right" + alpha[counter].ToString()))
                                {
                                    // video_entry is the index of that slot's placeholder in the
                                    // story, or -1 when absent.
                                    video_entry = articleItem.story.IndexOf("[adpos_right" + alpha[counter].ToString() + "]");
                               
                                    inStEl = "<div class='in-page-ad'>\r\n" +
                                                "                                    <div class='advertisement-label'>Advertisement</div>\r\n" +
                                                "                                    <div id='adpos_right" + alpha[counter].ToString() + "' aria-label='Advertisement'>\r\n" +
                                                "                                        <script>\r\n" +
                                                "                                        googletag.cmd.push(function () { googletag.display('adpos_right" + alpha[counter].ToString() + "'); });\r\n" +
                                                "                                        </script>\r\n" +
                                                "                                    </div>\r\n" +
                                                "                                </div>";
                                    // daIndex is the length of "</p>", 4, so the ad goes right
                                    // after the closing tag.
                                    daIndex = paragraphEnd.Length;
                                    // pCount is the position returned for "</p>" with i. Example:
                                    // 300 splits the story at 304.
                                    pCount = IndexOfOccurence(articleItem.story, paragraphEnd, i);

                                    // With a paragraph end and no placeholder, the ad is spliced
                                    // in after that "</p>" and counter moves to the next slot.
                                    if (pCount > 0 && video_entry < 0)
                                    {
                                        string firstPart = articleItem.story.Substring(0, pCount + daIndex);
                                        string secondPart = articleItem.story.Substring(pCount + daIndex);

                                        articleItem.story = firstPart + inStEl + secondPart;

                                        // counter advances only on this path; the placeholder path
                                        // below keeps the same slot for the next step.
                                        counter++;
                                    }
                                    else if (pCount <= 0 || video_entry > 0)
                                    {
                                        // With no paragraph end or a placeholder present, the slot
                                        // goes through InsertInArticleAdTags with video_entry as
                                        // its last argument.
                                        articleItem.story = InsertInArticleAdTags(inStEl, paragraphEnd, "[adpos_right" + alpha[counter].ToString() + "]", video_entry, articleItem.story);
                                    }
                                    else
                                    {
                                        // Reached when pCount is positive and the placeholder sits
                                        // at index 0; scanning stops.
                                        break;
                                    }
                                }
                            }

                            // Nine inserted slots end the scan.
                            if (counter == 9)
                            {
                                break;
                            }
                        }

                        // Remaining placeholders are removed so none shows as text.
                        articleItem.story = articleItem.story.Replace("[adpos_rightA]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightB]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightC]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightD]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightE]", "");
                    }
                    //</AdPlacementMagazine>//

                    //<AdPlacementPortal>
                    if (website.website_type.ToLowerInvariant() == "portal")
                    {
                        // Portals place no in-article ads; all placeholders are removed.
                        articleItem.story = articleItem.story.Replace("[teads]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightA]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightB]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightC]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightD]", "");
                        articleItem.story = articleItem.story.Replace("[adpos_rightE]", "");
                    }
                    //</AdPlacementPortal>

                    /////</INARTICLEAD>****************************/


                    ///<ArticleExtras>*****************************/
                    int pullquote = articleItem.story.IndexOf("<blockquote");

                    // Pull quote styling applies when "<blockquote" appears after index 0; only
                    // bare "<blockquote>" openings get the wrapper.
                    if (pullquote > 0)
                    {
                        // Opening tags with attributes are left unstyled.
                        articleItem.story = articleItem.story.Replace("<blockquote>", "<blockquote class='lg-pull-quote'><div class='pull-quote-inner'><span>");
                        articleItem.story = articleItem.story.Replace("</blockquote>", "</span></div></blockquote>");
                    }
                    // The index of the "[[gallery]]" placeholder; a placeholder at index 0 counts
                    // as not found below.
                    int foundGallery = articleItem.story.IndexOf("[[gallery]]");

                    Elsavel.Data.Gallery g;
                    // The related gallery with its photos, loaded only for a positive gallery id.
                    g = DataTableExtensionsGallery.ToGallery(db.GetRelated(Elsavel.Data.Gallery.Category, articleItem.id, -1));
                    List<Elsavel.Data.Photo> photos = new List<Elsavel.Data.Photo>();
                    // Without a related gallery the story keeps any "[[gallery]]" text.
                    if (g != null)
                    {
                        if (g.id > 0)
                        {
                            photos = DataTableExtensionsPhoto.ToPhotos(db.GetRelated(Elsavel.Data.Photo.Category, g.id, -1));
                        }

                        // A gallery with id 0 or less gets an empty photo list.
                        g.photos = photos;
                        //the old gallery type was just to place them all in the carousel
                        String strGallery = "<!-- no gallery related -->";

                        // A gallery media type with more than one photo paginates, one photo per
                        // page on non-portal sites; portals skip both branches.
                        if (isGalleryFullpage && g.photos.Count() > 1)
                        {
                            //Screenshot and Fullpage galleries paginate: one online story, with photos for each paginated node.
                            if(website.website_type.ToLowerInvariant() != "portal")
                            {
                                // The paginated layout class replaces the default content class.
                                artcileCss4 = "content col-xs-10 col-sm-11 paginated-article";
                                //FIRST PAGE 1 OF X
                                main_article_sub_title = articleItem.sub_title;
                                main_article_story = StringExtensions.StripCuteEditor(articleItem.story);
                                // The page number comes from "g-page", defaulting to 1.
                                int CurrentStoryPK = Request.QueryString["g-page"].ToInt(1);


                                //turn off top video player
                                if (CurrentStoryPK > 1)
                                {
                                    // Pages after the first hide the top pop-out video.
                                    videowrapper.Visible = false;
                                    videowrapper.EnableViewState = false;
                                    videoPlayerControlDiv.Visible = false;
                                }

                                int start_story_number_as_int = 0;

                                if (CurrentStoryPK > 0)
                                {
                                    // Converts the page number to a zero-based photo index: g-page
                                    // 3 gives index 2.
                                    start_story_number_as_int = CurrentStoryPK - 1;
                                }

                                int total_photos_as_int = g.photos.Count();

                                // A page number past the last photo resets the shown page number
                                // to 1.
                                if (CurrentStoryPK > total_photos_as_int.ToInt(0))
                                {
                                    CurrentStoryPK = 1;
                                }

                                //get the photo
                                Elsavel.Data.Photo photoStoryContent = new Elsavel.Data.Photo();
                                // ElementAtOrDefault gives null for an index outside the list.
                                photoStoryContent = g.photos.ElementAtOrDefault(start_story_number_as_int);

                                // Label such as "3 of 12".
                                gallery_number = CurrentStoryPK.ToString() + " of " + total_photos_as_int.ToString();
                                // The current page and total are written to two page fields.
                                gPage.Value = CurrentStoryPK.ToString();
                                pCount.Value = total_photos_as_int.ToString();

                                //set the story hero image
                                Elsavel.Data.Photo storyPhoto = new Elsavel.Data.Photo();
                                // The article's original hero image, caption and headline are kept
                                // in GalleryStoryPhoto before the page's photo replaces them.
                                String strheroimageurl = articleItem.hero_photo.hero_image_url;
                                String strstory = articleItem.hero_photo.story.ToNonSpecialCharacters();
                                String strlinkhead = articleItem.hero_photo.link_headline.ToNonSpecialCharacters();

                                storyPhoto.hero_image_url = strheroimageurl;
                                storyPhoto.story = strstory;
                                storyPhoto.link_headline = strlinkhead;
                                // GalleryStoryPhoto holds the original hero for the markup.
                                GalleryStoryPhoto = storyPhoto;

                                //assign the photo for the gallery
                                articleItem.hero_photo.hero_image_url = photoStoryContent.hero_image_url;
                                articleItem.hero_photo.display_name_headline = photoStoryContent.display_name_headline.ToNonSpecialCharacters();
                                articleItem.hero_photo.story = "";
                                // The link headline and gallery heading use the photo's headline.
                                articleItem.link_headline = photoStoryContent.display_name_headline.ToNonSpecialCharacters();
                                gallery_h1 = photoStoryContent.display_name_headline.ToNonSpecialCharacters();
                                
                                //set the story content
                                string strstorytemp = photoStoryContent.story.ToNonSpecialCharacters();
                                strstorytemp = StringExtensions.StripCuteEditor(strstorytemp);
                                // The story becomes the photo's cleaned caption text.
                                articleItem.story = strstorytemp;
                                //dont use sub-title 
                                articleItem.sub_title = "";

                                /******code for paginated pagination*/
                                int gallery_prev_no = 0;
                                // Next and previous stay 0 when out of range, and no link is made
                                // for 0.
                                int gallery_next_no = 0;
                                int photo_count = total_photos_as_int.ToInt(0);

                                // Example with 12 photos: page 1 gives next 2 and no previous;
                                // page 12 gives previous 11 and no next.
                                if (CurrentStoryPK < total_photos_as_int.ToInt(0))
                                {
                                    gallery_next_no = (CurrentStoryPK) + 1;


                                }

                                // The headline story shows only on page 1.
                                showGalleryHeadlineStory = false;
                                if (CurrentStoryPK > 1)
                                {
                                    // Previous is the page before the current one.
                                    gallery_prev_no = (CurrentStoryPK - 1);

                                    showGalleryHeadlineStory = false;
                                }
                                else if (CurrentStoryPK == 1)
                                {
                                    // The first page shows the article's headline story.
                                    showGalleryHeadlineStory = true;
                                }

                                if (gallery_prev_no > 0)
                                {
                                    // Previous link is the editorial link plus "?g-page=" and the
                                    // number.
                                    gallery_prev_html = StringExtensions.Plug("<a href='{0}' class='btn secondary'>prev</a>", FormatEditorialLink(articleItem) + "?g-page=" + gallery_prev_no.ToString());
                                }

                                if (gallery_next_no <= photo_count && gallery_next_no > 0)
                                {
                                    // Next link is added only for a page within the photo count.
                                    gallery_next_html = StringExtensions.Plug("<a href='{0}' class='btn' >next</a>", FormatEditorialLink(articleItem) + "?g-page=" + gallery_next_no.ToString());
                                }
                            }
                        }
                        else
                        {
                            // Other galleries are rendered as carousel HTML.
                            if (g != null)
                            {
                                //Repopulate the g photos
                                strGallery = GenerateGalleryHtml(g);
                            }

                            // The HTML replaces the "[[gallery]]" placeholder when the placeholder
                            // was found and the HTML is not the default comment.
                            if (foundGallery > 0 && strGallery != "<!-- no gallery related -->")
                            {
                                // Replace swaps every "[[gallery]]" occurrence.
                                articleItem.story = articleItem.story.Replace("[[gallery]]", strGallery);

                            }
                            else if (strGallery != "")
                            {
                                //put it at the end of the story
                                articleItem.story = articleItem.story + strGallery;
                            }
                            else
                            {
                                // Runs only when GenerateGalleryHtml returns "", leaving an HTML
                                // comment where the placeholder was.
                                articleItem.story = articleItem.story.Replace("[[gallery]]", "<!-- no gallery found check to see a gallery is related to this article-->");
                            }
                        }
                    }


                    ///</ArticleExtras>***********************/

                    ///<ListingPageExtras>***********************/
                    if (website.website_type.ToLowerInvariant() == "microsite")
                    {
                        // Microsites title their listing block "More" plus the listing page name
                        // and show its first four articles.
                        ListingpageDisplayName =  StringExtensions.Plug("<h3>More {0}</h3>",lp.display_name_headline);

                        List<ArticleListing> articlesmicro2 = new List<ArticleListing>();
                        // No listing set or articles leaves the promo control empty.
                        if (lp.listing_set != null)
                        {
                            if ((lp.listing_set.article_listing).Safe().Any())
                            {
                                articlesmicro2 = lp.listing_set.article_listing;
                                // Take(4) keeps at most four articles.
                                IEnumerable<ArticleListing> subs = lp.listing_set.article_listing.Take(4);
                                List<ArticleListing> olist = subs.Cast<ArticleListing>().ToList();

                                // The microsite promo control receives those articles.
                                ArticleListingControlMicrositePromo.ArticleListingData = olist;
                            }
                        }

                        // Microsites hide the top ad, get-magazine section and mid ad.
                        adpos_top.Visible = false;
                        getmagazineSection.Visible = false;
                        mid_ad.Visible = false;
                    }

                    /////<ListingStory/Promo>****************/
                    //if there is a promo we need to put it at the bottom of stories as specified by the web producer
                    //if there is a Story stick that under body div.

                    if (lp.id > 0 )
                    {
                        // A listing page promo is read with the page cache duration; without one,
                        // the listing page story is appended if not blank.
                        Elsavel.Data.Promo p = DataTableExtensionsPromo.ToPromo(db.GetRelatedCached(Elsavel.Data.Promo.Category, lp.id, DateTime.Now.AddSeconds(cacheSeconds), -1));
                        // IsSet decides whether a promo was found.
                        if (p.IsSet())
                        {
                            // A "Check Prices" promo fills the buy-now controller at the top
                            // instead of changing the story.
                            if (p.promotype == "Check Prices")
                            {
                                //do not add it to the body because we need to put it at the top
                                ProductBuyNowController.productName = p.display_name_headline;
                                // The promo's image_url field is passed as the vendor URL.
                                ProductBuyNowController.vendorURL = p.image_url;
                                ProductBuyNowController.productVendor = p.description;
                                ProductBuyNowController.productURL = p.url_link_to_item;
                                ProductBuyNowController.Visible = true;
                            }
                            else if (ObjectExtensions.ToStringOrNull(p.description.Trim()) != null)
                            {
                                // Other promos append their description, with
                                // "{where-linked-from}" replaced by the article's editorial link.
                                string where_linked_from = FormatEditorialLink(articleItem);
                                // Replace swaps every occurrence of the token.
                                string pd = p.description.Replace("{where-linked-from}", where_linked_from);
                                //append the listing page
                                articleItem.story = articleItem.story + "<!-- append listing page promo to end of each story -->" + pd;
                            }
                        }
                        else if (ObjectExtensions.ToStringOrNull(lp.story.Trim()) != null)
                        {
                            // The listing page story is appended after an HTML comment marker.
                            articleItem.story = articleItem.story + "<!-- append listing page story to end of each story -->" + lp.story;
                        }
                    }

                    /////</ListingStory/Promo>***************/

                    articleItem.story = RemoveemptyPTags(articleItem.story.StripCuteEditor());

                    /////</ListingPageExtras>***********************/

                    ///<DynamicRenderedGTMKeys>***********************/
                    if (groupSettings.IsSet())
                    {
                        // The Discover RSS link is built only when the show-google-discover-RSS
                        // setting is "on", compared case-insensitively.
                        if (groupSettings.Safe().Any())
                        {
                            // The key match is case-insensitive.
                            GroupSetting gs_ga4 = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "show-google-discover-RSS".ToUpper());
                            if (gs_ga4.IsSet())
                            {
                                // Only "on" in any letter case enables the link.
                                if (gs_ga4.Value.ToString().ToLower() == "on")
                                {
                                    // showGoogleDiscoverRSS tells the markup to output the feed
                                    // link.
                                    showGoogleDiscoverRSS = true;
                                    googleDiscoverRssURL = website.url.StartsWith("http") ? website.url : "https://" + website.url;
                                    // Example: site url plus "/RSS.aspx?websiteid=7" then
                                    // "&listingid=42" for listing 42; listing 0 adds nothing.
                                    googleDiscoverRssURL += StringExtensions.Plug("/RSS.aspx?websiteid={0}", websiteID.ToString());
                                    // listingID is the resolved listing page id.
                                    if (listingID != 0) googleDiscoverRssURL += StringExtensions.Plug("&listingid={0}",listingID);
                                }
                            }
                        }
                    }
                    /////<DynamicRenderedGTMKeys>***********************/
                }
                catch (Exception ex)
                {
                    // Every failure in the setup is logged with its message, stack trace and
                    // requested URL; the page then renders with whatever was set before it.
                    log.Exception(ex, ex.Message + StringExtensions.Plug(":STACKTRACE:{0}::URL:{1}", ex.StackTrace, Request.Url.AbsoluteUri));
                }
            }
        }
    }
}
