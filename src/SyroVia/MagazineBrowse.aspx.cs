/*
 * Renders the back-issue browse page for one magazine issue. OnLoad resolves the issue id from the
 * route or the issue-id query value. Requests without an id are sent to a redirect target or to
 * the 404 page. It then loads the issue and fills its public fields, meta tags and menus from it.
 * Next it fetches the active premium magazine feed from the configured subscription address,
 * groups the entries by release year and writes the grouped markup into the PastIssueListingHtml
 * literal. Last, it adjusts footer controls on the page according to the website type.
 */
#region USING DIRECTIVES

using SyroVia.Web;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SyroVia.Controls;

#endregion USING DIRECTIVES

namespace SyroVia
{
public class MagazineBrowse : BasePage
{
    public new dynamic Master => base.Master; // what <%@ MasterType %> gives the page: the master that the website names
    /// <summary>
    /// Issue id resolved in OnLoad from the route value, or else from the issue-id query value.
    /// </summary>
    protected int issueId { get; set; }
    /// <summary>
    /// Issue record loaded in OnLoad; the four public strings below are copied from its fields once
    /// it is loaded.
    /// </summary>
    public MagazineIssue issueItem;
    public string linkHeadline;
    public string heroImage;
    public string story;
    public string publicationCode;

    #region controls
    protected MainNavigation MainNavigationControl;
    protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
    protected TertiaryMenuControl TertiaryMenuControl;
    protected HtmlGenericControl PastIssueListingSection;
    protected Literal PastIssueListingHtml;
    #endregion

    protected Panel panel_not_found;

    /// <summary>
    /// Calls the base load first, then resolves the issue, fills meta data and menus, builds the
    /// back-issue listing and adjusts footers. The id checks run before the try block, so a
    /// transfer or redirect there never reaches the logging handler.
    /// </summary>
    protected override void OnLoad(EventArgs e)
   	{
		base.OnLoad(e);
   		Helper helper = new Helper();
		string page_not_found = helper.GetRedirect404Path();
		
		// get the content id
		issueId = Page.RouteData.Values["id"].ToInt(0);
		// Convert.ToInt32 turns a missing issue-id value into 0, so the check below still catches
		// it; a non-numeric value throws FormatException instead.
		if (issueId == 0)
			issueId = Convert.ToInt32(Request.QueryString["issue-id"]);
		if (issueId == 0)
		{
			//Check to see if there is a redirect for this path
			string newpath = CheckForRedirect(Request.Url.PathAndQuery, 0, 0, "", websiteID);
			// A null, empty or unchanged path means no redirect applies, so the request is
			// transferred to the 404 page; comparing with the current path keeps the page from
			// redirecting to itself.
			if (newpath == null || newpath == "" || newpath == Request.Url.PathAndQuery)
				Server.Transfer(page_not_found); // this facilitates the preservation of tbe original aspx output for indexing
			else
				Response.Redirect(newpath); // tells the visitor(user/bot) that the page is gone. 
		}

        // set the Menu to use the menu attached to the Content
        MainNavigationControl.StoryID_To_Use = issueId;

		// Browser expiry is now plus cacheSeconds; for example, 300 gives a response that expires
		// five minutes after it is built.
		Response.Cache.SetExpires(DateTime.Now.AddSeconds(cacheSeconds)); // browser
		Response.Cache.SetValidUntilExpires(true);
		try
		{
			MagazineIssueController cont = new MagazineIssueController();
			// Everything below reads issueItem fields directly, so a null result from Get surfaces
			// as an exception that the catch block logs and rethrows.
			issueItem = cont.Get(issueId);
            linkHeadline = issueItem.link_headline;
            heroImage = issueItem.hero_image_url;
            story = issueItem.story;
            publicationCode = issueItem.publication_code;

            //Set the Meta Keywords
            if (issueItem.keywords.IsSet())
				metaTags.Keywords = issueItem.keywords;

            #region meta

            // start the "setup the page" --------------
			string pathWithoutQuery = Request.Url.PathAndQuery.Split('?')[0];
			// template for analytics
			metaTags.Template = "/magazinebrowse.aspx?issue-id={0}".Plug(issueId);
			// Plug binds to the literal before the concatenation, so only the host and path are
			// plugged in; for /mag/browse/42?x=1 the query is dropped and the URL ends in
			// /mag/browse/42.
			metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, pathWithoutQuery);
			metaTags.URL = metaTags.CanonicalURL;
			metaTags.Description = issueItem.meta_description;
            metaTags.Teaser = issueItem.teaser;
            metaTags.Title = issueItem.meta_description;
			metaTags.StartPublishDate = issueItem.startpublishdate.ToString();
			metaTags.ContentType = "Article";
			metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");
            Master.SiteMetaTags = metaTags;

            #endregion

            //set main menu
            MenuService menuService = new MenuService();
            SetupMainmenuitem(issueItem.main_menu_item, MainNavigationControl);

            // Sub and tertiary menus are optional on an issue; each is set only when the issue
            // carries one, leaving the controls at their defaults otherwise.
            if (issueItem.sub_menu != null)
            {
                List<MenuItems> listSubMenu = menuService.GetMenuItemsListRelatedToContent(issueItem.sub_menu.id);

                //set sub menu
                SubMenuBreadcrumbControl.SubActive = issueItem.sub_menu.display_name_headline;
                SubMenuBreadcrumbControl.SubMenuItems = listSubMenu;
            }

            if (issueItem.tertiary_menu != null)
            {
                List<MenuItems> listTertMenu = menuService.GetMenuItemsListRelatedToContent(issueItem.tertiary_menu.id);
                TertiaryMenuControl.MenuItems = listTertMenu;
                TertiaryMenuControl.SubActive = issueItem.display_name_headline;
                TertiaryMenuControl.SubMenu = issueItem.sub_menu;
                TertiaryMenuControl.TertActive = issueItem.tertiary_menu.display_name_headline;
            }

            // The feed address is the SecureSubsAddress app setting followed by the fixed
            // listActive path; every entry in the returned list feeds the listing below.
            List<PremiumMagazineFeed> result = GetPremiumMagazinesListingFeed(System.Configuration.ConfigurationManager.AppSettings["SecureSubsAddress"] + "/api/production/listActive/gudp");

            List<string> year = new List<string>();
            foreach (var x in result)
            {
                // The year is the text before the first dash of ReleaseDigital, so 2021-06-15
                // yields 2021; duplicates are skipped to get one heading per year.
                var y = x.ReleaseDigital.Split('-')[0];
                if (!year.Contains(y))
                {
                    year.Add(y);
                }
            }

            // Years sort as strings, which matches numeric order for four-digit years, so 2023
            // comes before 2022.
            year = year.OrderByDescending(x => x).ToList();
            string finalHTML = "";

            foreach (var y in year)
            {
                finalHTML += "<div class='wrapper'>";
                finalHTML += "<h2>{0} Back Issues</h2>".Plug(y);
                finalHTML += "<div class='row nowrap caro gridded'>";

                // Entries are matched by prefix, so a year of 2021 picks every ReleaseDigital that
                // starts with 2021.
                List<PremiumMagazineFeed> pmf = result.FindAll(x => x.ReleaseDigital.StartsWith(y));
                if (pmf.Count > 0)
                {
                    // Within a year, issues are ordered by the ReleaseDigital string in ascending
                    // order, which is chronological for year-month-day text.
                    List<PremiumMagazineFeed> pmfSorted = pmf.OrderBy(x => x.ReleaseDigital).ToList();
                    foreach (PremiumMagazineFeed issue in pmfSorted)
                    {
                        // Feed values are HTML encoded before they are plugged into the
                        // markup.
                        finalHTML += 
                            @"<div class='col-xs-4 col-sm-2'>
				                <a href='{0}' class='item-link read-now' aria-label='article'>
                                      <figure>
						                <span><img data-flickity-lazyload='{1}' width='628' height='418' alt='{2}' /></span>
						                <figcaption>
							                <h3>{2}</h3>
						                </figcaption>
					                </figure>
				                </a>
                                <div class='list-cta' aria-label='video link list'>
		                            ".Plug(System.Web.HttpUtility.HtmlEncode(issue.twxpath), System.Web.HttpUtility.HtmlEncode(issue.coverimg), System.Web.HttpUtility.HtmlEncode(issue.cover));
                        finalHTML += @"<a href='{0}' class='read-now'><span aria-hidden='true' class='icon-arrow-right'></span> Read Now</a>".Plug(System.Web.HttpUtility.HtmlEncode(issue.twxpath));
                        // The library link is emitted inside an HTML comment, so browsers do not
                        // render it; only the closing divs of the card take effect.
                        finalHTML += @"<!--<a href='' class='add-to-list' data-id='{0}' data-type='video'><span aria-hidden='true' class='icon-close'></span> Add to My Library</a>-->
	                            </div>
			                </div>".Plug(System.Web.HttpUtility.HtmlEncode(Convert.ToString(issue.issueid)));
                    }
                }
                // Closes the row and wrapper divs opened at the start of this year's block.
                finalHTML += "</div></div>";
            }


            PastIssueListingHtml.Text = finalHTML;

            // Magazine sites turn on the other-magazine, special-interest and issue-promo sections
            // of the global magazine footer, if that control is on the page.
            if (website.website_type.ToLowerInvariant() == "magazine")
            {
                FooterMagazineGlobal addFooterMag = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                if (addFooterMag != null)
                {
                 
                    addFooterMag.ShowOtherMagazines = true;
                    addFooterMag.ShowSpecialInterestMagazines = true;
                    addFooterMag.ShowMagIssuePromo = true;
              

                }
            }

            // On every site type, the three sticky footer literals inside the footer navigation
            // are hidden; each lookup is null-checked, so a missing literal is skipped.
            SyroVia.Controls.Footer addFooter = (SyroVia.Controls.Footer)Extensions.FindControlInControl("FooterNavigation", this.Page);
            if (addFooter != null)
            {
                Literal netmaglit = (Literal)Extensions.FindControlInControl("stickyfooternet", addFooter);
                if (netmaglit != null)
                { 
                   netmaglit.Visible = false;
                   
                }
                netmaglit = (Literal)Extensions.FindControlInControl("stickyfootermag", addFooter);
                if (netmaglit != null)
                {
                    netmaglit.Visible = false;

                }
                netmaglit = (Literal)Extensions.FindControlInControl("stickyfootermicro", addFooter);
                if (netmaglit != null)
                {
                    netmaglit.Visible = false;

                }

            }

            // Premium magazine sites hide the latest-articles carousel inside the global magazine
            // footer.
            if (website.website_type.ToLowerInvariant() == "magazinepremium")
            {
                FooterMagazineGlobal addFooterMag = (FooterMagazineGlobal)Extensions.FindControlInControl("FooterMagazineGlobal", this.Page);
                if (addFooterMag != null)
                {
                    var latestArticlesCarousel = (LatestArticlesByContentType)Extensions.FindControlInControl("LatestArticlesByContentType", addFooterMag);
                    if (latestArticlesCarousel != null)
                        latestArticlesCarousel.Visible = false;
                }
            }

        }
		catch (Exception ex)
		{
            // Logs the failure before rethrowing it, so the error still reaches the normal ASP.NET
            // error handling.
            log.Exception(ex, ex.Message);
            throw ex;
        }
	}
}
}
