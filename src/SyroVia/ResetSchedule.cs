/*
 * Renders a weekly schedule summary for a listing page, with one heading per weekday giving how
 * many episodes the schedule feed returned. OnLoad runs only on the first request. It resolves the
 * listing ID from the route, the query string or a per-site default, and loads the listing to fill
 * meta tags, navigation and ads. It then calls the schedule controller once per weekday, using the
 * feed base URL from the resetschedule_feed_baseURL group setting with the requested day appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Elsavel;
using System.Web.UI.WebControls;
using Elsavel.Data;
using SyroVia.Web;

namespace SyroVia
{
	public class ResetSchedule : BasePage
	{
		/// <summary>
		/// Being dynamic, Master.SiteMetaTags below compiles without a typed master and is bound at
		/// run time.
		/// </summary>
		public new dynamic Master => base.Master; // MasterType: whichever master BasePage picked
		protected string PageTitle;
		protected string subnavStr;
		protected string tertnavStr;
		protected string subnavLink;
		protected string ternavLink;
		protected string subnavText;
		protected string tertnav, tertnav_mobile;
		protected string strSearchText;

		public Promo promo { get; set; }
		public ListingPage listingPage = new ListingPage();

		private List<ScheduleWeekdays> EpisodesList = new List<ScheduleWeekdays>();

		protected int listingID, start, take, page;
		public string extra_content_css;
		protected static string strSavedSearch = "";
		protected static int intSavedPage = 0;
		public string adpos_topAd;

		public string day;

		protected Controls.AdControl headerscript;
		protected Controls.MainNavigation MainNavigationControl;
		protected Controls.AdControl adpos_top;
		protected Literal scheduletabs;
		protected Literal scheduleHTML;
		protected Controls.AdControl adpos_bottom;

		protected override void OnLoad(EventArgs e)
		{
			// Postbacks return before base.OnLoad runs, so none of the page setup happens on them.
			if (this.Page.IsPostBack) return;
			try
			{
				base.OnLoad(e);

				take = listingPageTake;

				listingID = ObjectExtensions.ToInt(this.Page.RouteData.Values["id"], 0);
				if (listingID == 0) listingID = ObjectExtensions.ToInt(Request.QueryString["listing-id"], 0);
				string strURL = "";
				groupSettings = GetGroupSettings(website.settings_key);
				// Without group settings the page renders empty; a missing
				// resetschedule_feed_baseURL entry makes FirstOrDefault return null and the next
				// line throw.
				if (groupSettings == null) return;
				GroupSetting strURLsetting = groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "resetschedule_feed_baseURL".ToUpper());
				strURL = strURLsetting.Value.ToString();
				// With no ID from the route or query, three site IDs get a fixed listing and any
				// other site stops here.
				if (listingID == 0)
				{
					if (websiteID == 1262)
					{
						listingID = 77420;
					}
					if (websiteID == 1263)
					{
						listingID = 77421;
					}
                    if (websiteID == 81941)
                    {
                        listingID = 316723;
                    }
                    if (listingID == 0)
						return;
				}

				page = ObjectExtensions.ToInt(Request.QueryString["page"], 1);
				day = Request.QueryString["day"];
				// Defaults to today's abbreviated day name in the current culture, such as "Tue".
				if (day == null) day = DateTime.Now.ToString("ddd");

				MainNavigationControl.StoryID_To_Use = listingID;

				// Overrides the BasePage take so the listing is fetched as one page.
				take = 999;
				ListingPageController lpc = new ListingPageController();
				// A failed GetFull is ignored and listingPage keeps its initial empty instance, so
				// the null check below only catches GetFull returning null.
				try
				{
					listingPage = lpc.GetFull(listingID, page, take);
				}
				catch (Exception)
				{
				}

				if (listingPage != null)
				{
					if (listingPage.sub_menu != null)
					{
						SetupMainmenuitem(listingPage.main_menu_item, MainNavigationControl);
					}

					metaTags.Template = StringExtensions.Plug("/resetschedule.aspx?listing-id={0}&day={1}", listingID, day);
					metaTags.CanonicalURL = StringExtensions.Plug("http://{0}{1}", website.url, Request.Url.PathAndQuery);
					metaTags.URL = metaTags.CanonicalURL;
					metaTags.Description = listingPage.meta_description;
					// The teaser is blanked when it matches the meta title, ignoring case.
					metaTags.Teaser = listingPage.teaser.ToLowerInvariant() == listingPage.meta_title.ToLowerInvariant() ? "" : listingPage.teaser;
					metaTags.Title = listingPage.meta_title;
					if (listingPage.promo != null)
					{
						metaTags.PhotoURL = listingPage.promo.logo_image_url;
					}
					metaTags.StartPublishDate = listingPage.startpublishdate.ToString();
					Master.SiteMetaTags = metaTags;


					// Page-specific ad tags win, and the site defaults apply only when the page
					// has none; tags whose type matches none of the three slots are ignored.
					List<AdTagsDisplay> tList = listingPage.ad_tag_list.Count > 0 ? listingPage.ad_tag_list : website.ad_tag_display_defaults;

					foreach (AdTagsDisplay at in tList)
					{
						if (at.ad_type.ToLowerInvariant().Equals("headerscript"))
							SetupAd(at, headerscript);
						if (at.ad_type.ToLowerInvariant().Equals("adpos_top"))
							SetupAd(at, adpos_top);
						if (at.ad_type.ToLowerInvariant().Equals("adpos_bottom"))
							SetupAd(at, adpos_bottom);
					}

					if (!IsPostBack)
					{
                        //the strURL is being pulled from the groupsettings in the website now, and should jjust be a resetschedule catchall

                        strURL += day;
						// strURL now ends with the requested day, while each call below also
						// passes the weekday being summarised.
						try
						{
							string datetoday = DateTime.Now.ToString("ddd");
							string NVListingId;
							string ScheduleHTML = "";
							ResetScheduleController scheduleController = new ResetScheduleController();
							List<ScheduleWeekdays> dataScheduledEpisodes = new List<ScheduleWeekdays>();
							List<ScheduleWeekdays> __ScheduledEpisodes = new List<ScheduleWeekdays>();
							Helper h = new Helper();
							var weekDaysList = h.GetWeekDayList();

							NVListingId = datetoday;
							ScheduleHTML = ScheduleHTML ?? "";
							string _ScheduleHTML = "";
							Show mShow = new Show();

                            foreach (string _day in weekDaysList)
							{
								//feed has only one day per scheduled array, so the api call also only retruns one day per request
								dataScheduledEpisodes = scheduleController.GetScheduleList(websiteID, strURL, page, 9999,  _day);

                                if (dataScheduledEpisodes != null)
								{
									if (dataScheduledEpisodes.Count > 0)
									{
										// Keeps episodes whose air date, formatted as "ddd" and
										// upper-cased, contains the upper-cased weekday. Weekday
										// entries must therefore be abbreviations like "Tue",
										// since "Tuesday" would match nothing.
										__ScheduledEpisodes = dataScheduledEpisodes.Where(p => p.airdatestarttime.ToString("ddd").ToUpper().Contains(_day.ToUpper())).ToList();

										// A heading is added only for days whose call returned a
										// non-empty list, and its count can still be zero if no
										// episode passed the filter.
										ScheduleHTML +=
										StringExtensions.Plug(@"<div class='row show-item'>
                                            <div class='col-xs-12 col-sm-12 col-md-12 col-lg-12 show-time'>
                                                    <h2>{0} Episodes Updated for {1}</h2>
                                            </div></div>", __ScheduledEpisodes.Count, _day);
									}
								}


							}

							// Appends to any text the literal already holds.
							scheduleHTML.Text += ScheduleHTML;
						}
						catch (Exception exc)
						{
							throw exc;
						}
					}
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}
	}
}
