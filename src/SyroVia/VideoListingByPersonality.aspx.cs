/*
 * Renders a page that lists video hosts for one listing, doing all its work, including
 * base.OnLoad, only on the first request and not on postbacks. OnLoad reads the listing id, loads
 * a ListingPage through a cache key, picks ad slots and a header script by layout, fills menus and
 * meta tags on the master, then binds the page's personalities to a repeater. The repeater's
 * ItemDataBound handler reads the listingPage field that OnLoad set, so binding has to happen
 * after the page is loaded. For each host it either links to the host's first related video or
 * hides the item.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Menu = Elsavel.Data.Menu;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SyroVia.Controls;
using System.Collections.Generic;
using Elsavel.Data;
using System.Linq;
using Newtonsoft.Json;
using Elsavel;

namespace SyroVia
{
	public class VideoListingByPersonality : BasePage
	{
	  /// <summary>
	  /// Members such as MainNavMenu or videoMoreToWatch are resolved at run time, so a master
	  /// without them fails only when that line executes.
	  /// </summary>
	  public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
	  public string SectionHeadline = "";
	  public ListingPage listingPage = new ListingPage();
	  protected string PageTitle;
	  protected string subnavStr;
	  protected string tertnavStr;
	  protected string subnavLink;
	  protected string ternavLink;
	  protected string subnavText;
	  protected string tertnav;
	  protected string tertnav_mobile;
	  protected string strSearchText;
	  protected string type;
	  protected int listingID;
	  protected int start;
	  protected int take;
	  protected int page;
		public string extra_content_css;
		public string sub_title;
		/// <summary>
		/// Being static, these two values are shared by every request and user in the application,
		/// not kept per page.
		/// </summary>
		protected static string strSavedSearch = "";
		protected static int intSavedPage = 0;
		protected MagazineHomePage magazineHomePage;
    public Menu subNav { get; set; }
    public int pagerPageCount { get; set; }
    public int pagerCurrentPage { get; set; }

    protected AdControl headerscript;
		protected AdControl rectangle1;
		protected AdControl rectangle2;
		protected AdControl rectangle3;
		protected AdControl rectangle4;
		protected MainNavigation MainNavigationControl;
		protected AdControl adpos_top;
	  protected HtmlGenericControl magazine_listing_layout;
	  protected SubMenuBreadcrumb SubMenuBreadcrumbControl;
	  protected TertiaryMenuControl TertiaryMenuControl;
	  protected Repeater personalityRepeater;
	  protected Panel NoVideosPanel;
	  protected Literal Message;
	  protected override void OnLoad(EventArgs e)
	  {
		if (!IsPostBack)
		{
		  base.OnLoad(e);
		  // Portal sites replace the configured take with 99, and they also write 99 back to
		  // listingPageTake.
		  take = listingPageTake;
		  if (website.website_type.ToLowerInvariant() == "portal")
		  {
			take = 99; listingPageTake = 99;
		  }

		  // The route value wins; only when it gives 0 is the listing-id query value used, and
		  // page falls back to 1.
		  listingID = Page.RouteData.Values["id"].ToInt();
		  if (listingID == 0)
			listingID = Request.QueryString["listing-id"].ToInt(0);
		  page = Request.QueryString["page"].ToInt(1);

		  type = Request.QueryString["type"].ToStringOrNull();

		  Master.MainNavMenu = website.main_menu;
		  Master.FooterNavMenu = website.footer_menu;
		  MainNavigationControl.StoryID_To_Use = listingID;

		  try
		  {
			string cacheListingKey;
			// With no id, no fetch happens and listingPage keeps the instance from its field
			// initializer.
			if (listingID > 0)
			{
			  // The key holds id, page and take, so for id 42, page 2 and take 99 it ends in
			  // "/personalityvideolisting/42/2/99", and each page size is cached separately.
			  cacheListingKey = cacheKey + "/personalityvideolisting/" + listingID + "/" + page + "/" + take;
			  listingPage = GetListingPageFromCache(cacheListingKey, listingID, page, take, "", 0);
			}

			// A cms_name of "FAILED" marks a load that produced no page, and the whole rendering
			// block is skipped.
			if (listingPage != null && listingPage.cms_name != "FAILED")
			{
			  sub_title = listingPage.sub_title;

			  string cacheSeeMoreKey = "_PersonVideoListingSeeMore" + listingID + "_" + page + "_" + websiteID + "_" + start + "_" + take;

			  AdTagsDisplay adTag1 = new AdTagsDisplay();
			  AdTagsDisplay headerScriptAll = new AdTagsDisplay();
			  AdTagsDisplay headerScriptNoSub = new AdTagsDisplay();
			  AdTagsDisplay headerScriptSub = new AdTagsDisplay();
			  string additonalJS = "";

			  if (listingPage.javascript != "")
			  { additonalJS = listingPage.javascript; }
			  else
			  { additonalJS = ""; }

			  // The page's own ad tags replace the website defaults as a whole, with no merging;
			  // defaults apply only when the page has none.
			  List<AdTagsDisplay> tags = listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;

			  if (tags.Safe().Any())
			  {
				// When several tags share a header type, the last one wins, while each adpos tag
				// calls SetupAd for its matching slot.
				foreach (AdTagsDisplay ad in tags)
				{
				  if (ad.ad_type.ToLowerInvariant().Equals("headerscript"))
					adTag1 = ad;
				  if (ad.ad_type.ToLowerInvariant().Equals("headerscript_listall"))
					headerScriptAll = ad;
				  if (ad.ad_type.ToLowerInvariant().Equals("headerscript_listnosub"))
					headerScriptNoSub = ad;
				  if (ad.ad_type.ToLowerInvariant().Equals("headerscript_listsub"))
					headerScriptSub = ad;
				  if (ad.ad_type.ToLowerInvariant().Equals("adpos_righta")) SetupAd(ad, rectangle1, ad.id);
				  if (ad.ad_type.ToLowerInvariant().Equals("adpos_rightb")) SetupAd(ad, rectangle2, ad.id);
				  if (ad.ad_type.ToLowerInvariant().Equals("adpos_rightc")) SetupAd(ad, rectangle3, ad.id);
				  if (ad.ad_type.ToLowerInvariant().Equals("adpos_rightd")) SetupAd(ad, rectangle4, ad.id);
				  if (ad.ad_type.ToLowerInvariant().Equals("adpos_top")) SetupAd(ad, adpos_top, ad.id);
				}

				// The layout picks its own header script; if that tag's id is not positive, the
				// generic "headerscript" tag is used instead, and a layout other than these three
				// sets no header ad.
				if (listingPage.listing_layout.ToLowerInvariant().Equals("videoall"))
				{
				  if (headerScriptAll.id > 0)
					SetupHeaderAd(headerScriptAll.adtagDFP, headerscript, headerScriptAll.id, additonalJS, headerScriptAll.ad_type);
				  else
					SetupHeaderAd(adTag1.adtagDFP, headerscript, adTag1.id, additonalJS, adTag1.ad_type);
				}
				else if (listingPage.listing_layout.ToLowerInvariant().Equals("videonosub"))
				{
				  if (headerScriptNoSub.id > 0)
					SetupHeaderAd(headerScriptNoSub.adtagDFP, headerscript, headerScriptNoSub.id, additonalJS, headerScriptNoSub.ad_type);
				  else
					SetupHeaderAd(adTag1.adtagDFP, headerscript, adTag1.id, additonalJS, adTag1.ad_type);
				}
				else if (listingPage.listing_layout.ToLowerInvariant().Equals("video"))
				{
				  if (headerScriptSub.id > 0)
					SetupHeaderAd(headerScriptSub.adtagDFP, headerscript, headerScriptSub.id, additonalJS, headerScriptSub.ad_type);
				  else
					SetupHeaderAd(adTag1.adtagDFP, headerscript, adTag1.id, additonalJS, adTag1.ad_type);
				}
			  }

			  SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);

			  //get menu info
			  if (listingPage.sub_menu != null)
			  {
				SubMenuBreadcrumbControl.SubActive = listingPage.sub_menu.display_name_headline;
				SubMenuBreadcrumbControl.SubMenuItems = listingPage.sub_menu.child_menu_items;
			  }

			  if (listingPage.tertiary_menu != null)
			  {
				// The tertiary control gets the page's headline and sub menu as context, next to
				// its child items.
				TertiaryMenuControl.MenuItems = listingPage.tertiary_menu.child_menu_items;
				if (listingPage.tertiary_menu != null)
				{
				  TertiaryMenuControl.SubActive = listingPage.display_name_headline;
				  TertiaryMenuControl.SubMenu = listingPage.sub_menu;
				}
			  }


			  // Meta Tags
			  if (listingPage.keywords.IsSet())
				metaTags.Keywords = listingPage.keywords;

			  // The canonical URL combines the site host with the request path and query, so page
			  // and listing-id in the query become part of it.
			  metaTags.Template = "/videolistingbypersonality.aspx?listing-id={0}".Plug(listingID);
			  metaTags.CanonicalURL = http_or_https + "://{0}{1}".Plug(website.url, Request.Url.PathAndQuery);
			  metaTags.URL = metaTags.CanonicalURL;
			  metaTags.Description = listingPage.meta_description;
			  // The teaser is blanked when it equals the meta title ignoring case, so the same
			  // text is not emitted twice.
			  metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
			  metaTags.Title = listingPage.meta_title;
			  PageTitle = metaTags.Title;

			  // category
			  string category1 = (listingPage.contenttypes_list != null && listingPage.contenttypes_list.Count > 0) ?
				listingPage.contenttypes_list[0].display_name_headline : "";
			  if (category1.IsSet())
				metaTags.Category = category1;
			  // subcategory
			  string category2 = (listingPage.subcontenttypes_list != null && listingPage.subcontenttypes_list.Count > 0) ?
				listingPage.subcontenttypes_list[0].display_name_headline : "";
			  if (category2.IsSet())
				metaTags.SubCategory = category2;

			  // Without a promo, the share image falls back to the site's og.png icon under its
			  // image path.
			  if (listingPage.promo != null)
			  { metaTags.PhotoURL = listingPage.promo.logo_image_url; }
			  else
				metaTags.PhotoURL = http_or_https + "://{0}{1}".Plug(website.url, website.img_filepath + "/icons/og.png");

			  metaTags.StartPublishDate = listingPage.startpublishdate.ToString();

			  Master.SiteMetaTags = metaTags;

			  // page secondly filled based on type
			  this.Master.videoMoreToWatch = false;
			  // The repeater is bound only for the "videos" listing type; for any other type it
			  // stays empty.
			  if (listingPage.listing_type.ToLowerInvariant() == "videos")
			  {
				List<Personality_Host> hosts = listingPage.personalities_list;

				if (hosts != null && hosts.Count > 0)
				{
				  personalityRepeater.DataSource = hosts;
				  personalityRepeater.DataBind();
				}
			  }
			}
		  }
		  catch (Exception exc)
		  {
			// The error is logged before being rethrown, so a failure still reaches the caller
			// after being recorded.
			log.Exception(exc, exc.Message);
			throw exc;
		  }
		}
	  }//page load

      protected void NoVideosFound()
      {
          // This shows the panel that tells the user no videos were found.
          NoVideosPanel.Visible = true;
      }

	  /// <summary>
	  /// The item template must contain Literals named watchUrl, watchUrl2 and extra_css, or the
	  /// casts yield null and setting Text throws.
	  /// </summary>
	  protected void personalityRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
	  {
		Personality_Host host = (Personality_Host)e.Item.DataItem;
		// Related videos come from the host's id under Video.Category and pass the premium filter
		// before the count is checked.
		List<Video> vids = db.GetRelated(Video.Category, host.id, 14).ToVideosPremiumFilter();
		if (vids != null && vids.Count > 0)
		{
		  Literal watchUrl = (Literal)e.Item.FindControl("watchUrl");
		  // Both links point at the first video, with listingPage.id rather than listingID, so
		  // listing 7 and video 123 give "/VideoPersonalityDetail.aspx?listing-id=7&video-id=123".
		  watchUrl.Text = "/VideoPersonalityDetail.aspx?listing-id={0}&video-id={1}".Plug(listingPage.id, vids[0].id);
		  Literal watchUrl2 = (Literal)e.Item.FindControl("watchUrl2");
		  watchUrl2.Text = "/VideoPersonalityDetail.aspx?listing-id={0}&video-id={1}".Plug(listingPage.id, vids[0].id);
		}
		else
		{
		  Literal extra_css = (Literal)e.Item.FindControl("extra_css");
		  // A host with no usable video is hidden with an inline style, and its links are cleared
		  // so that no empty link is rendered.
		  extra_css.Text = "style='display:none;'";

		  Literal watchUrl = (Literal)e.Item.FindControl("watchUrl");
		  watchUrl.Text = "";
		  Literal watchUrl2 = (Literal)e.Item.FindControl("watchUrl2");
		  watchUrl2.Text = "";
		}
	  }
	}
}
