/*
 * Picks one of six repeaters for a list of ArticleListing records, using the website's type and
 * ListingSectionName, binds the list to it and hides the others. As each repeater binds, its item
 * handler fills the row's literals from the record. Binding happens only on the first,
 * non-postback load, so the hosting page must set ArticleListingData, ListingSectionName, the flag
 * properties and the paging values before Load runs. The item handlers read shared control state:
 * SubContentCount, raised in OnLoad before binding, picks the ad zone, and the paging values
 * locate the last record across all pages. The handlers also look up data per row to resolve
 * content-type names, listing-page links and image alt text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class ArticleListingControl : BaseUserControl
    {
        /// <summary>
        /// Inline style added to each non-native ad container built in
        /// ArticlesRepeater_ItemDataBound, so those containers start hidden unless this value is
        /// changed.
        /// </summary>
        public string PolarStyle = "style='display:none;'";
        public string teaser;
        /// <summary>
        /// Flag compared with 1. When it is 1, every unsponsored row in
        /// ArticlesRepeater_ItemDataBound gets a teaser, not just rows 0, 6, 12 and so on.
        /// </summary>
        public int ShowTeaser { get; set; }
        /// <summary>
        /// Flag compared with 1. Together with a positive PolarPosition, it turns on the single
        /// in-list ad unit.
        /// </summary>
        public int ShowPolar { get; set; }
        /// <summary>
        /// Flag compared with 1. The content-type pill link is written only when this is 1 and the
        /// hosting listing page has sub content types.
        /// </summary>
        public int ShowPill { get; set; }
        /// <summary>
        /// One-based row position of the in-list ad. A value of 3 puts it on the row with ItemIndex
        /// 2, and 0 or less turns it off.
        /// </summary>
        public int PolarPosition { get; set; }
        /// <summary>
        /// Set to "not-set" in OnLoad when left empty.
        /// </summary>
        public string GAEventLocation;

        /// <summary>
        /// Picks the ad zone name in ArticlesRepeater_ItemDataBound: 0 gives the native zone, 1 to
        /// 13 give adpos_rightB to adpos_rightN, and any other value gives adpos_rightA. OnLoad
        /// adds 1 in the general magazine and magazinepremium branches before binding, so an unset
        /// value there yields adpos_rightB.
        /// </summary>
        public int SubContentCount { get; set; }

        public List<ArticleListing> ArticleListingData { get; set; }
        public int StoryID_To_Use { get; set; }
        /// <summary>
        /// CSS class written into every row's CssNote literal by ArticlesRepeater_ItemDataBound. It
        /// defaults to "feat-img-sm".
        /// </summary>
        public string CSSNote { get; set; }
        /// <summary>
        /// Listing page that hosts this control. The size of its subcontenttypes_list decides
        /// whether the pill link or the magazine genre label is written, and a null page or list
        /// counts as zero.
        /// </summary>
        public ListingPage thisListingPage { get; set; }
        public ListDetails thisListDetails { get; set; }

        /// <summary>
        /// Multiplied by ListingPageTake to get the number of rows on earlier pages. Because the
        /// product is used as an offset, page numbers are treated as starting at 0: page 0 with
        /// take 10 covers rows 1 to 10.
        /// </summary>
        public int ListingPageCurrentPageNumber { get; set; }
        public int ListingPageTake { get; set; }

        /// <summary>
        /// Shared Helper used for thumbnail markup by the standard, microsite and portal handlers.
        /// The premium handler builds its own instance.
        /// </summary>
        protected Helper helper = new Helper();
        private Web.ListingPageService lps = new Web.ListingPageService();
        private Web.ArticleContentTypeController ACTC = new Web.ArticleContentTypeController();
        /// <summary>
        /// Used only when a premium row's sub content type is found through the article's attached
        /// types rather than the website list.
        /// </summary>
        private Web.ArticleSubContentTypeController ASCTC = new Web.ArticleSubContentTypeController();
        public int ListPageNumber { get; set; }


        public bool ShowAdPlacementst;
        public int length { get; set; }

        public string ListingSectionName { get; set; }

        /// <summary>
        /// All work, including base.OnLoad, runs only on the first request. On postback nothing is
        /// rebound.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                base.OnLoad(e);
                BasePage basePage = this.BasePage;
                // Marks the response as publicly cacheable for 4800 seconds (80 minutes).
                // SetValidUntilExpires keeps that expiry even when a client sends cache-control
                // headers asking for revalidation.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds((double)4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                if (string.IsNullOrEmpty(this.CSSNote))
                {
                    this.CSSNote = "feat-img-sm";
                }

                if (string.IsNullOrEmpty(this.GAEventLocation))
                {
                    this.GAEventLocation = "not-set";
                }

                try
                {
                    // Branches are tested in order, and each section-specific test comes before
                    // the general magazine or magazinepremium test. This keeps a "latest" section
                    // out of the general repeaters. website_type is lower-cased before comparing,
                    // but ListingSectionName must match exactly.
                    if (this.ArticleListingData.Safe().Any())
                    {
                        if (basePage.website.website_type.ToLowerInvariant() == "magazine" && this.ListingSectionName == "latest")
                        {
                            this.ArticleListingRepeater_PortalLatest.DataSource = this.ArticleListingData;
                            this.ArticleListingRepeater_PortalLatest.DataBind();
                            this.ArticleListingRepeater_PortalLatest.Visible = true;
                            this.ArticleListingLatestRepeater_Premium.Visible = false;
                            this.ArticleListingRepeater_PortalRecommended.Visible = false;
                            this.ArticleListingRepeater_MicrositePromo.Visible = false;
                            this.ArticleListingRepeater.Visible = false;
                            this.ArticleListingAllPremium.Visible = false;
                        }
                        else if (basePage.website.website_type.ToLowerInvariant() == "magazinepremium" && this.ListingSectionName == "latest")
                        {
                            this.ArticleListingLatestRepeater_Premium.DataSource = this.ArticleListingData;
                            this.ArticleListingLatestRepeater_Premium.DataBind();
                            this.ArticleListingLatestRepeater_Premium.Visible = true;
                            this.ArticleListingRepeater_PortalLatest.Visible = false;
                            this.ArticleListingRepeater_PortalRecommended.Visible = false;
                            this.ArticleListingRepeater_MicrositePromo.Visible = false;
                            this.ArticleListingRepeater.Visible = false;
                        }
                        else if (basePage.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            // Incremented before DataBind so the item handlers fired during
                            // binding see the new value. Starting from 0, this moves the ad zone
                            // from native to adpos_rightB.
                            this.SubContentCount = this.SubContentCount + 1;
                            this.ArticleListingRepeater.DataSource = this.ArticleListingData;
                            this.ArticleListingRepeater.DataBind();
                            this.ArticleListingRepeater.Visible = true;
                            this.ArticleListingRepeater_MicrositePromo.Visible = false;
                            this.ArticleListingAllPremium.Visible = false;
                        }
                        else if (basePage.website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            this.SubContentCount = this.SubContentCount + 1;
                            this.ArticleListingAllPremium.DataSource = this.ArticleListingData;
                            this.ArticleListingAllPremium.DataBind();
                            this.ArticleListingAllPremium.Visible = true;
                            this.ArticleListingRepeater_MicrositePromo.Visible = false;
                            this.ArticleListingRepeater.Visible = false;
                        }
                        else if (basePage.website.website_type.ToLowerInvariant() == "microsite")
                        {
                            this.ArticleListingRepeater_MicrositePromo.DataSource = this.ArticleListingData;
                            this.ArticleListingRepeater_MicrositePromo.DataBind();
                            this.ArticleListingRepeater_MicrositePromo.Visible = true;
                            this.ArticleListingRepeater.Visible = false;
                            this.ArticleListingAllPremium.Visible = false;
                        }
                        else if (basePage.website.website_type.ToLowerInvariant() == "portal" && this.ListingSectionName == "latest")
                        {
                            this.ArticleListingRepeater_PortalLatest.DataSource = this.ArticleListingData;
                            this.ArticleListingRepeater_PortalLatest.DataBind();
                            this.ArticleListingRepeater_PortalLatest.Visible = true;
                            this.ArticleListingRepeater_PortalRecommended.Visible = false;
                            this.ArticleListingRepeater_MicrositePromo.Visible = false;
                            this.ArticleListingRepeater.Visible = false;
                            this.ArticleListingAllPremium.Visible = false;
                        }
                        else if (basePage.website.website_type.ToLowerInvariant() == "portal" && this.ListingSectionName == "recommended")
                        {
                            this.ArticleListingRepeater_PortalRecommended.DataSource = this.ArticleListingData;
                            this.ArticleListingRepeater_PortalRecommended.DataBind();
                            this.ArticleListingRepeater_PortalRecommended.Visible = true;
                            this.ArticleListingRepeater_PortalLatest.Visible = false;
                            this.ArticleListingRepeater_MicrositePromo.Visible = false;
                            this.ArticleListingRepeater.Visible = false;
                            this.ArticleListingAllPremium.Visible = false;
                        }


                    }
                    else
                    {
                        // With no rows, every repeater is hidden except
                        // ArticleListingLatestRepeater_Premium, which this branch leaves as
                        // declared.
                        this.ArticleListingRepeater.Visible = false;
                        this.ArticleListingRepeater_MicrositePromo.Visible = false;
                        this.ArticleListingRepeater_PortalRecommended.Visible = false;
                        this.ArticleListingRepeater_PortalLatest.Visible = false;
                        this.ArticleListingAllPremium.Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    
                }

            }
        }


        /// <summary>
        /// Fills one standard row: headline, overlay class, sponsor or teaser block, thumbnail and
        /// hero markup, the optional ad unit, video class, CSS note, alt text, content-type pill,
        /// and the endrequest marker on the last record of the whole result set.
        /// </summary>
        protected void ArticlesRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            ArticleListing ritem = (ArticleListing)e.Item.DataItem;

            ((Literal)(e.Item.FindControl("LinkHeadline"))).Text = ritem.link_headline.ToNonSpecialCharacters();
            // An add_image_overlay of 1 writes the image-overlay class. Otherwise the literal
            // keeps its declared text.
            if (ritem.add_image_overlay == 1)
                ((Literal)(e.Item.FindControl("ImageOverlayLiteral"))).Text = "image-overlay";

            // Sponsored rows replace the teaser with a sponsor block. A hide_sponsor_text of 1
            // drops the "Sponsored By" prefix but keeps the bold sponsor name.
            if (ritem.sponsor_id > 0)
            {
                string TeaserPrefix = "Sponsored By";
                ((Literal)(e.Item.FindControl("SponsorTeaserText"))).Text = "<div class='is-sponsored'>" + ((ritem.hide_sponsor_text == 1) ? "" : TeaserPrefix) + "<br /><strong>" + ritem.sponsor_name + "</strong></div>";
                ((Literal)(e.Item.FindControl("ThumbnailLiteral"))).Text = helper.MissingThumbnailCheck(ritem);
                ((Literal)(e.Item.FindControl("HeroLiteral"))).Text = helper.MissingThumbnailCheck(ritem);
            }
            else
            {
                // Rows 0, 6, 12 and so on get a teaser, or every row when ShowTeaser is 1. Other
                // rows get an empty teaser.
                if (e.Item.ItemIndex % 6 == 0 || this.ShowTeaser == 1)
                {
                    if (ritem.teaser.Length <= 95)
                    {
                        ((Literal)(e.Item.FindControl("SponsorTeaserText"))).Text = string.Format("<p class='clamp-me' data-lines='2'>{0}</p>", ritem.teaser);
                    }
                    else
                    {
                        // Longer teasers are cut to 95 characters and then back to the last space,
                        // so no word is split. If the last space in the 95-character prefix is at
                        // index 88, the first 88 characters are shown. With no space at all, all
                        // 95 are kept.
                        string str = ritem.teaser.ToNonSpecialCharacters().Substring(0, 95);
                        string show_ending_text = str.ToNonSpecialCharacters().Substring(0, str.LastIndexOf(" ") >= 0 ? str.LastIndexOf(" ") : str.Length);
                        ((Literal)(e.Item.FindControl("SponsorTeaserText"))).Text = string.Format("<p class='clamp-me' data-lines='2'>{0}</p>", show_ending_text);
                    }
                }
                else
                {
                    ((Literal)(e.Item.FindControl("SponsorTeaserText"))).Text = "";
                }
                ((Literal)(e.Item.FindControl("ThumbnailLiteral"))).Text = helper.MissingThumbnailCheck(ritem);
                ((Literal)(e.Item.FindControl("HeroLiteral"))).Text = helper.MissingThumbnailCheck(ritem);

            }
            // Only one row can get the ad, since PolarPosition is compared with the one-based row
            // number.
            if (this.ShowPolar == 1 && PolarPosition > 0)
            {
                if (e.Item.ItemIndex + 1 == this.PolarPosition)
                {
                    string zone = "";
                    // For example, a SubContentCount of 3 gives adpos_rightD, and 14 or a negative
                    // value falls to adpos_rightA.
                    switch (this.SubContentCount)
                    {
                        case 0:
                            zone = "native";
                            break;
                        case 1:
                            zone = "adpos_rightB";
                            break;
                        case 2:
                            zone = "adpos_rightC";
                            break;
                        case 3:
                            zone = "adpos_rightD";
                            break;
                        case 4:
                            zone = "adpos_rightE";
                            break;
                        case 5:
                            zone = "adpos_rightF";
                            break;
                        case 6:
                            zone = "adpos_rightG";
                            break;
                        case 7:
                            zone = "adpos_rightH";
                            break;
                        case 8:
                            zone = "adpos_rightI";
                            break;
                        case 9:
                            zone = "adpos_rightJ";
                            break;
                        case 10:
                            zone = "adpos_rightK";
                            break;
                        case 11:
                            zone = "adpos_rightL";
                            break;
                        case 12:
                            zone = "adpos_rightM";
                            break;
                        case 13:
                            zone = "adpos_rightN";
                            break;
                        default:
                            zone = "adpos_rightA";
                            break;
                    }
                    (e.Item.FindControl("PolarAdUnit") as Literal).Visible = true;

                    string txt = "";

                    // The native zone gets a bare hidden div that asks googletag to display
                    // "native". Every other zone gets a labelled sidebar column whose inner div
                    // has the zone name as its id and carries PolarStyle.
                    if (zone == "native")
                    {
                        txt = @"<div id='native has-ad' style='display:none;'>
                        <script>
                        googletag.cmd.push(function() {googletag.display('native');});
                        </script>
                        </div>";


                    }
                    else
                    {
                        txt =
                        "<div class='col-xs-12 col-sm-4 col-md-3 is-sidebar has-ad'>"
                        + @"
            <div class='is-fixed'>
            <div class='ad-label'>Advertisement</div>
            <div id='" + zone + "' " + this.PolarStyle + @">
                        <script>
                        googletag.cmd.push(function() "
                        + "{"
                        + " googletag.display('" + zone + "');"
                        + " });"
                        + @"
                        </script>
                        </div></div></div>";
                    }

                    (e.Item.FindControl("PolarAdUnit") as Literal).Text = txt;
                }
            }

            if (ritem.video_id > 0)
            {
                ((Literal)(e.Item.FindControl("isVideo"))).Text = " video";
            }
            ((Literal)(e.Item.FindControl("CssNote"))).Text = this.CSSNote;
            // Alt text comes from the first photo related to the article. It falls back to the
            // teaser when there is no photo or the photo's alt text is not set.
            Web.PhotoController PHC = new Web.PhotoController();
            Photo PH = new Photo();
            string alttxt = "";
            List<Photo> phs_list = PHC.GetRelated(Photo.Category, ritem.id, 0, 1, Photo.ObjectSubType.Article);
            if (phs_list != null && phs_list.Count > 0)
            {
                PH = phs_list[0];
                alttxt = PHC.GetPhotoAltTextFromPhotoItem(PH);
            }
            ((Literal)(e.Item.FindControl("AltTextLiteral"))).Text = alttxt.IsSet() ? alttxt : ritem.teaser;
            // The pill target is resolved in two steps: first the listing page attached to the
            // row's sub content type, then, if none was found, the one attached to its content
            // type. An id of 0 on asubcontenttype_listpage is what the second step reads as
            // "nothing found yet".
            bool ar_hasetname = false, arattached_hasetname = false; ListingPage asubcontenttype_listpage = new ListingPage();
            Elsavel.Helper h = new Elsavel.Helper();
            // The sub content type is looked up only when the row also has a positive
            // article_content_type.
            if (ritem.article_sub_content_type > 0)
            {
                if (this.BasePage.website.article_sub_content_types.Safe<ArticleSubContentType>().Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        ArticleSubContentType ast = this.BasePage.website.article_sub_content_types.Find(r => r.id == ritem.article_sub_content_type);
                        if (ast != null)
                        {
                            // The lookup result is stored on the entry in BasePage.website's list,
                            // so the website object keeps it after this row is done.
                            ast.listing_page = db.GetRelated(Elsavel.Data.ListingPage.Category, ast.id, -1).ToListingPage();
                            if (ast.listing_page != null)
                            {
                                asubcontenttype_listpage = ast.listing_page;
                                arattached_hasetname = true;
                            }
                        }
                    }
                }
            }
            if (asubcontenttype_listpage.id == 0)
            {
                if (this.BasePage.website.article_content_types.Safe<ArticleContentType>().Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        ArticleContentType act = this.BasePage.website.article_content_types.Find(r => r.id == ritem.article_content_type);
                        if (act != null)
                        {
                            act.listing_page = db.GetRelated(Elsavel.Data.ListingPage.Category, act.id, -1).ToListingPage();
                            if (act.listing_page != null)
                            {
                                asubcontenttype_listpage = act.listing_page;
                                ar_hasetname = true;
                            }
                        }
                    }
                }
            }
            int cnt = thisListingPage == null ? 0 : thisListingPage.subcontenttypes_list == null ? 0 : thisListingPage.subcontenttypes_list.Count;
            // Both the hosting page's sub content type count and ShowPill must pass before the
            // pill anchor is written with the resolved page's headline.
            if (cnt > 0 && this.ShowPill == 1)
            {
                string url = h.GenerateListingFriendlyURL(asubcontenttype_listpage);
                ((Literal)e.Item.FindControl("ContentTypeLink")).Text = string.Format("<a href='{0}' class='tag btn'>{1}</a>", url, asubcontenttype_listpage.link_headline);
            }

            // Converts the row's position to a one-based index across all pages. Page 2 with take
            // 10 and ItemIndex 4 gives 2*10+4+1 = 25, and if total_row_count is 25 this row is
            // marked as the last record.
            int currentListPage = ListingPageCurrentPageNumber * ListingPageTake;
            int currentItemIndex = currentListPage + e.Item.ItemIndex + 1;
            bool isLastRecord = false;
            if (currentItemIndex == ritem.total_row_count)
            {
                isLastRecord = true;
            }
            // The endrequest id is written only when the row template contains that literal.
            if (isLastRecord)
            {
                if ((Literal)e.Item.FindControl("endrequest") != null)
                    ((Literal)e.Item.FindControl("endrequest")).Text = " id=\"endrequest\"";
            }
        }

        /// <summary>
        /// Fills a microsite promo row. For the first row only, it shows the RightA literal when
        /// the group settings turn ads on.
        /// </summary>
        protected void ArticleListingRepeater_MicrositePromo_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            ArticleListing ritem = (ArticleListing)e.Item.DataItem;

            ((Literal)(e.Item.FindControl("Headline"))).Text = ritem.link_headline.ToNonSpecialCharacters();

            if (ritem.add_image_overlay == 1)
                ((Literal)(e.Item.FindControl("ImageOverlayLiteral1"))).Text = "image-overlay";

            if (ritem.video_id > 0)
            {
                ((Literal)(e.Item.FindControl("isVideo"))).Text = " video";
            }
            ((Literal)(e.Item.FindControl("ThumbnailLiteral1"))).Text = helper.MissingThumbnailCheck(ritem);

            //set alt text for image
            Web.PhotoController PHC = new Web.PhotoController();
            Photo PH = new Photo();
            string alttxt = "";
            List<Photo> phs_list = PHC.GetRelated(Photo.Category, ritem.id, 0, 1, Photo.ObjectSubType.Article);
            if (phs_list != null && phs_list.Count > 0)
            {
                PH = phs_list[0];
                ritem.link_headline = PHC.GetPhotoAltText(PH.id);
            }
            ((Literal)(e.Item.FindControl("RightA"))).Visible = false;
            if (e.Item.ItemIndex == 0)
            {
                if ((this.BasePage.groupSettings).IsSet())
                {
                    if (this.BasePage.groupSettings.Safe().Any())
                    {
                        // The key is matched case-insensitively by upper-casing both sides, but
                        // the value must be exactly "true".
                        var _setting = this.BasePage.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "ads-visible".ToUpper());

                        if (_setting.IsSet())
                        {
                            if (_setting.Value == "true")
                            {
                                (e.Item.FindControl("RightA") as Literal).Visible = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a portal or magazine row: a genre or content-type label, a pill with the source
        /// website and date, headline, thumbnail, hero image, teaser on every sixth row, and a
        /// media-type icon or video class.
        /// </summary>
        protected void ArticleListingRepeater_Portal_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            ArticleListing ritem = (ArticleListing)e.Item.DataItem;
            // Loads the row's own website for the pill text. The pill shows that site's headline
            // name, plus the date when display_posted_date is 1.
            Website parentweb = db.Get(ritem.website_id).ToWebsite();

            // Portal sites label the row with its genre. Magazine sites label it with the
            // content-type listing page headline, resolved in the same two steps as in
            // ArticlesRepeater_ItemDataBound.
            if (this.BasePage.website.website_type.ToLowerInvariant() == "portal")
            {
                Genre articleGenre = db.Get(ritem.genre_id).ToGenre();
                if (articleGenre != null)
                {
                    ((Literal)(e.Item.FindControl("articleGenre"))).Text = articleGenre.display_name_headline;
                }
                else
                {
                    ((Literal)(e.Item.FindControl("articleGenre"))).Text = "";
                }
            }
            else
            {
                if (this.BasePage.website.website_type.ToLowerInvariant() == "magazine")
                {
                    bool ar_hasetname = false, arattached_hasetname = false; ListingPage asubcontenttype_listpage = new ListingPage();
                    Elsavel.Helper h = new Elsavel.Helper();
                    if (ritem.article_sub_content_type > 0)
                    {
                        if (this.BasePage.website.article_sub_content_types.Safe<ArticleSubContentType>().Any())
                        {
                            if (ritem.article_content_type > 0)
                            {
                                ArticleSubContentType ast = this.BasePage.website.article_sub_content_types.Find(r => r.id == ritem.article_sub_content_type);
                                if (ast != null)
                                {
                                    ast.listing_page = db.GetRelated(Elsavel.Data.ListingPage.Category, ast.id, -1).ToListingPage();
                                    if (ast.listing_page != null)
                                    {
                                        asubcontenttype_listpage = ast.listing_page;
                                        arattached_hasetname = true;
                                    }
                                }
                            }
                        }
                    }
                    if (asubcontenttype_listpage.id == 0)
                    {
                        if (this.BasePage.website.article_content_types.Safe<ArticleContentType>().Any())
                        {
                            if (ritem.article_content_type > 0)
                            {
                                ArticleContentType act = this.BasePage.website.article_content_types.Find(r => r.id == ritem.article_content_type);
                                if (act != null)
                                {
                                    act.listing_page = db.GetRelated(Elsavel.Data.ListingPage.Category, act.id, -1).ToListingPage();
                                    if (act.listing_page != null)
                                    {
                                        asubcontenttype_listpage = act.listing_page;
                                        ar_hasetname = true;
                                    }
                                }
                            }
                        }
                    }
                    int cnt = thisListingPage == null ? 0 : thisListingPage.subcontenttypes_list == null ? 0 : thisListingPage.subcontenttypes_list.Count;
                    // Here the label is written only when the hosting listing page has no sub
                    // content types, the opposite of the pill condition in
                    // ArticlesRepeater_ItemDataBound.
                    if (cnt == 0)
                    {
                        string url = h.GenerateListingFriendlyURL(asubcontenttype_listpage);
                        (e.Item.FindControl("articleGenre") as Literal).Text = asubcontenttype_listpage.link_headline;
                    }
                }
            }

            // A website_id of 0 shows only the date, as an abbreviated month and unpadded day. If
            // display_posted_date is not 1 as well, PillText keeps its declared text.
            if (ritem.website_id == 0)
            {
                if (ritem.display_posted_date == 1)
                {
                    ((Literal)e.Item.FindControl("PillText")).Text = ritem.posted_date_.ToString("MMM d");
                }
            }
            else
            {
                if (ritem.display_posted_date == 1)
                {
                    ((Literal)e.Item.FindControl("PillText")).Text = parentweb.display_name_headline + " - " + ritem.posted_date_.ToString("MMM d");
                }
                else
                {
                    ((Literal)e.Item.FindControl("PillText")).Text = parentweb.display_name_headline;
                }
            }
            if (ritem.add_image_overlay == 1)
                ((Literal)(e.Item.FindControl("ImageOverlayLiteralPortal"))).Text = "image-overlay";
            ((Literal)(e.Item.FindControl("Headline"))).Text = ritem.link_headline.ToNonSpecialCharacters();

            ((Literal)(e.Item.FindControl("ThumbnailLiteral1"))).Text = helper.MissingThumbnailCheck(ritem);

            //set alt text for image
            Web.PhotoController PHC = new Web.PhotoController();
            Photo PH = new Photo();
            string alttxt = "";
            List<Photo> phs_list = PHC.GetRelated(Photo.Category, ritem.id, 0, 1, Photo.ObjectSubType.Article);
            if (phs_list != null && phs_list.Count > 0)
            {
                PH = phs_list[0];
                alttxt = PHC.GetPhotoAltText(PH.id);
            }

            if (this.BasePage.website.website_type.ToLowerInvariant() == "magazine")
            {
                // On magazine sites, rows 0 and 6 get the raw hero_image_url. All other rows, and
                // every row on other site types, get the thumbnail check output.
                if (e.Item.ItemIndex == 0 || e.Item.ItemIndex == 6)
                {
                    ((Literal)(e.Item.FindControl("HeroLiteral"))).Text = ritem.hero_image_url;
                }
                else
                {
                    ((Literal)(e.Item.FindControl("HeroLiteral"))).Text = helper.MissingThumbnailCheck(ritem);
                }
            }
            else
            {
                ((Literal)(e.Item.FindControl("HeroLiteral"))).Text = helper.MissingThumbnailCheck(ritem);
            }

            // Rows 0, 6, 12 and so on show the teaser and, in Teaser2, the first related photo's
            // alt text, which is empty when there is no photo.
            if (e.Item.ItemIndex % 6 == 0)
            {
                ((Literal)(e.Item.FindControl("Teaser"))).Text = string.Format("<p>{0}</p>", ritem.teaser);
                ((Literal)(e.Item.FindControl("Teaser2"))).Text = string.Format("<p>{0}</p>", alttxt);
            }

            string treatarticletype = "";
            // Maps the row's media type name to an icon span. Names other than Gallery, Video and
            // Audio leave it empty.
            ArticleMediaType amt = db.Get(ritem.article_media_type).ToArticleMediaType();
            switch (amt.display_name_headline)
            {
                case "Gallery":
                    treatarticletype = "<span class=\"icon-camera\"></span>";
                    break;
                case "Video":
                    treatarticletype = "<span class=\"icon-play\"></span>";
                    break;
                case "Audio":
                    treatarticletype = "<span class=\"icon-volume\"></span>";
                    break;
            }
            // Portal rows put the icon in isVideo and hide isVideoMag. Magazine rows that count as
            // video, by media type or by a nonzero video_id, hide isVideo and give isVideoMag the
            // " video" class. Each literal is changed only when the template contains it.
            if (this.BasePage.website.website_type.ToLowerInvariant() == "portal")
            {
                if ((Literal)e.Item.FindControl("isVideo") != null)
                    ((Literal)e.Item.FindControl("isVideo")).Text = treatarticletype;
                if ((Literal)e.Item.FindControl("isVideoMag") != null)
                    ((Literal)e.Item.FindControl("isVideoMag")).Visible = false;

            }
            if (this.BasePage.website.website_type.ToLowerInvariant() == "magazine" && (amt.display_name_headline == "Video" || ritem.video_id != 0))
            {
                if ((Literal)e.Item.FindControl("isVideo") != null)
                    ((Literal)e.Item.FindControl("isVideo")).Visible = false;

                if ((Literal)e.Item.FindControl("isVideoMag") != null)
                    ((Literal)e.Item.FindControl("isVideoMag")).Text = " video";
            }
        }

        #region Articles_Premium_PB
        /// <summary>
        /// Fills a premium row: layout size, headline, sub-genre label, premium badge, video class
        /// and thumbnail.
        /// </summary>
        protected void ArticleListingRepeater_Premium_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            ArticleListing ritem = (ArticleListing)e.Item.DataItem;

            if (ritem.add_image_overlay == 1)
                ((Literal)(e.Item.FindControl("ImageOverlayLiteralPremium"))).Text = "image-overlay";

            string div = "col-xs-12 col-sm-6";
            string height = "420";
            string width = "630";
            // Rows 0 and 1 are half width at 630 by 420. From row 2 on, rows are third width at
            // 409 by 272.
            if (e.Item.ItemIndex < 2)
            {
                div = "col-xs-12 col-sm-6";
                height = "420";
                width = "630";
            }
            else if (e.Item.ItemIndex >= 2)
            {
                height = "272";
                width = "409";
                div = "col-xs-12 col-sm-4";
            }

            if ((Literal)e.Item.FindControl("itemClass") != null)
                ((Literal)e.Item.FindControl("itemClass")).Text = div;

            if ((Literal)e.Item.FindControl("height") != null)
                ((Literal)e.Item.FindControl("height")).Text = height;

            if ((Literal)e.Item.FindControl("width") != null)
                ((Literal)e.Item.FindControl("width")).Text = width;

            if ((Literal)e.Item.FindControl("HeadlinePremium") != null)
                ((Literal)e.Item.FindControl("HeadlinePremium")).Text = ritem.link_headline.ToNonSpecialCharacters();

            // The label is resolved in this order: the row's sub content type from the website
            // list; then the first attached sub content type that belongs to this website; then
            // the content type from the website list; then the first attached content type found
            // in that list.
            string subcontenttypename = "";
            Helper h = new Elsavel.Helper();

            // Both the sub content type and content type ids must be positive before the sub
            // content type is tried.
            if (ritem.article_sub_content_type > 0)
            {
                if (this.BasePage.website.article_sub_content_types.Safe<ArticleSubContentType>().Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        ArticleSubContentType ast = this.BasePage.website.article_sub_content_types.Find(r => r.id == ritem.article_sub_content_type);
                        if (ast != null)
                        {
                            subcontenttypename = ast.display_name_headline;
                        }
                        else
                        {
                            //need to check attached content types..
                            List<int> htm = h.GetArticleSubContentTypes(ritem.id);
                            // Each attached id is loaded first to check its website, then the full
                            // record is fetched through ASCTC. The loop stops at the first match.
                            foreach (int i in htm)
                            {
                                ArticleSubContentType la = db.Get(i).ToArticleSubContentType();
                                if (la.website == BasePage.website.id)
                                {
                                    ast = ASCTC.GetById(i);
                                    subcontenttypename = ast.display_name_headline;
                                    break;
                                }
                            }
                        }
                    }
                }

            }

            // The content-type steps run whenever the name is still empty, so a sub content type
            // with an empty display name also falls through to them.
            if (subcontenttypename == "")
            {
                if (this.BasePage.website.article_content_types.Safe<ArticleContentType>().Any())
                {
                    if (ritem.article_content_type > 0)
                    {
                        ArticleContentType act = this.BasePage.website.article_content_types.Find(r => r.id == ritem.article_content_type);
                        if (act != null)
                        {
                            subcontenttypename = act.display_name_headline;
                        }
                        else
                        {
                            List<int> htm = h.GetArticleContentTypes(ritem.id);
                            foreach (int actid in htm)
                            {
                                ArticleContentType ls = this.BasePage.website.article_content_types.Find(r => r.id == actid);
                                if (ls != null)
                                {
                                    subcontenttypename = ls.display_name_headline;
                                    break;
                                }
                            }
                        }
                    }
                }

            }

            ((Literal)e.Item.FindControl("articleSubGenre")).Text = subcontenttypename;
            //hide/show free/premium
            string FreeLabel = "";
            // Only an is_premium_article of 1 gets the PREMIUM badge.
            if (ritem.is_premium_article == 1)
                FreeLabel = "<span class='free-label'>PREMIUM</span>";
            else
                FreeLabel = "";

            if ((Literal)e.Item.FindControl("Isfree") != null)
                ((Literal)e.Item.FindControl("Isfree")).Text = FreeLabel;


            //tag video
            ArticleMediaType amt = db.Get(ritem.article_media_type).ToArticleMediaType();
            if (amt.display_name_headline == "Video" || ritem.video_id != 0)
            {
                if ((Literal)e.Item.FindControl("isVideoMagPremium") != null)
                    ((Literal)e.Item.FindControl("isVideoMag")).Text = " video";
            }


            ((Literal)(e.Item.FindControl("ThumbnailLiteralPremium"))).Text = h.MissingThumbnailCheck(ritem);

            //set alt text for image
            Web.PhotoController PHC = new Web.PhotoController();
            Photo PH = new Photo();
            string alttxt = "";
            List<Photo> phs_list = PHC.GetRelated(Photo.Category, ritem.id, 0, 1, Photo.ObjectSubType.Article);
            if (phs_list != null && phs_list.Count > 0)
            {
                PH = phs_list[0];
                alttxt = PHC.GetPhotoAltText(PH.id);
            }
            ritem.link_headline = alttxt;
        }
        #endregion Articles_Premium_PB


        /// <summary>
        /// Builds the article's friendly URL through a new Helper on each call.
        /// </summary>
        protected static string FormatEditorialLink(ArticleListing a)
        {
            Helper h = new Helper();
            return h.GenerateEditorialFriendlyURL(a);
        }

        /// <summary>
        /// Returns the byline, or an empty string when it is null or empty, so the result is never
        /// null.
        /// </summary>
        protected static string FormatByline(ArticleListing a)
        {
            string b = "";
            if (a.byline != null && a.byline != "") { b = a.byline; }
            return b;
        }

        /// <summary>
        /// Hands the teaser truncation to a new Helper instance.
        /// </summary>
        public static string TruncateTeaser(ArticleListing a)
        {
            Helper h = new Helper();
            return h.TruncateTeaser(a);
        }

    }
}
