/*
 * Binds one magazine feed list to two subscribe repeaters on first load. It also exposes the
 * website type, website URL, a CSS class and an action label as public values.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;

namespace SyroVia.Controls
{
    public partial class PortalMagazineSubscribe : BaseUserControl
    {
        /// <summary>
        /// Binds the magazine feed on the first load only. When FeedMagazines is null, neither
        /// repeater is bound. base.OnLoad runs on every request.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!IsPostBack)
            {
                try
                {
                    var page = BasePage;

                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // The type is lowercased so later comparisons ignore case. Both values are set
                    // only on first load, so they stay null on a postback.
                    websiteType = page.website.website_type.ToLowerInvariant();
                    websiteUrl = page.website.url;
                    
                    // default
                    if (ActionType == null || ActionType == "") ActionType = "subscribe";

                    // By this point a null or empty ActionType has become "subscribe". Both
                    // repeaters get the same list, and an empty list binds them with no items.
                    if (FeedMagazines != null)
                    {
                        SubscribeRepeater.DataSource = FeedMagazines;
                        SubscribeRepeater.DataBind();

                        SubscribeRepeater2.DataSource = FeedMagazines;
                        SubscribeRepeater2.DataBind();
                    }
                }
                catch (Exception ex)
                {
                    log.Exception(ex, ex.Message);
                    throw ex;
                }
            }
        }

        public string cssClass = "caro-item";
        public string websiteType;
        public string websiteUrl;

        public List<MagazineFeed> FeedMagazines { get; set; }
        // for controlling the label in the plugin
        public string ActionType { get; set; }
    }
}
