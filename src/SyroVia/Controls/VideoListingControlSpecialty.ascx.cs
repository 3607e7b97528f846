/*
 * Binds a list of videos to VideoRepeater on first load and sets paging values for the markup.
 * OnLoad fixes the page at 1 with 6 items, records the site id, and binds videoListing when it has
 * items. On magazine sites it also prepares the next request as page 2 with 12 items. Each bound
 * row then receives websiteName and listingID through VideoRepeater_ItemDataBound.
 */
namespace SyroVia.Controls
{
    using System;
    using System.Collections.Generic;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

    using SyroVia.Web;

    using Elsavel;
    using Elsavel.Data;

	using log4net;

    using Video = Elsavel.Data.Video;

    public class VideoListingControlSpecialty : BaseUserControl
	{
		protected Repeater VideoRepeater;

        public List<Video> videoListing { get; set; }
		public int websiteid;
		public int page;
		public int take;
        public int newPage;
        public int newTake;
		public int totalvideos;
        public bool showLoadMore = false;
		public string adpos_rightA_adtag { get; set; }
		public string message { get; set; }
		public int autoplay;
		public string friendlyurl;
		public bool griditemonly { get; set; }
		public string title;
		public string videoFriendlyURLBase;
        public string extracssclass = "";
		public VideoPlayer video_player { get; set; }
		public string VideoHeadline { get; set; }
        public int listingID { get; set; }
		public string SectionHeadline;
		public string VideoSectionHeadline;
		public string nativead;
        public string endvideos;

		public string websiteName { get; set; }

		protected override void OnLoad(EventArgs e)
		{
            if (!IsPostBack)
			{
				try
				{
					base.OnLoad(e);

					var currentPage = this.BasePage;

					Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
					Response.Cache.SetCacheability(HttpCacheability.Public);
					Response.Cache.SetValidUntilExpires(true);

					// These defaults are set on every first load and overwrite anything the caller
					// assigned to take or page.
					take = 6;

					page = 1;

					websiteid = currentPage.websiteID;

                    if (videoListing != null && videoListing.Count > 0)
					{
						var lastdate = "";
						var counter = 0;
						var curdate = "";

						VideoRepeater.DataSource = videoListing;
						VideoRepeater.DataBind();

						if (currentPage.website.website_type.ToLowerInvariant() == "magazine")
						{
							// The compound assignment increments page as well, so both page and
							// newPage become 2 here.
							newPage = page += 1;
							newTake = 12;
						}

					}

				}
				catch (Exception ex)
				{
					log.Exception(ex, ex.Message);
					throw ex;
				}

			}
		}

		/// <summary>
		/// Runs for every repeater item, and each one must contain Literals named VideoWebsiteName
		/// and ListingID, because FindControl's result is cast and used directly.
		/// </summary>
		protected void VideoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
		{
			((Literal)e.Item.FindControl("VideoWebsiteName")).Text = websiteName;
			((Literal)e.Item.FindControl("ListingID")).Text = listingID.ToString();
		}

	}
}
