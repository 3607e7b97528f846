/*
 * Two web user controls prepare data for their markup on the first request only, not on postbacks.
 * HomePageHost handles network-type sites that have a promo list: it sets public caching, reads a
 * listing ID from group settings, builds an opening div from the site image path and binds the
 * same promo list to both repeaters. AdControl builds an increment label from its position and
 * fills an id placeholder in its Story markup.
 */
using Google.Apis.Indexing.v3.Data;
using Newtonsoft.Json;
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
    public class HomePageHost : BaseUserControl
    {
        protected Repeater HostsPromoRepeater;
        protected Repeater HostsTeaserRepeater;

        public List<Promo> HomePageHostPromo { get; set; }
        public string openTag { get; set; }
        public string closedTag { get; set; }
        public string WebsiteType { get; set; }
        public int PersonalitiesListingID { get; set; } = 0;

        protected override void OnLoad(EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                base.OnLoad(e);
                BasePage pg = this.BasePage;
                // The cached response expires 4800 seconds (80 minutes) after this request.
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);
                if (HomePageHostPromo != null)
                {
                    // Other website types, or a null promo list, bind nothing and leave openTag
                    // unset.
                    if (pg.website.website_type.ToLowerInvariant() == "network")
                    {
                        GroupSettings _GroupSettings = new GroupSettings();
                        var _GroupSetting = _GroupSettings.GetByGroup(pg.website.settings_key);
                        if (_GroupSetting.Count > 0)
                        {
                            // The key is matched case-insensitively by upper-casing both sides.
                            PersonalitiesListingID = (_GroupSetting.FirstOrDefault(f => f.Key.ToUpper() == "PersonalitiesListingID".ToUpper()).Value.ToInt(0));
                        }

                        // The {0} slot receives the site's base image path, so the background
                        // image URL is site-specific.
                        openTag = "<div class='caro multi lazy' data-ga ='footer-more-interested' data-src='{0}/bkg_personalities.jpg'>".Plug(pg.website_base_img_path);
                        HostsPromoRepeater.DataSource = HomePageHostPromo;
                        HostsPromoRepeater.DataBind();

                        HostsTeaserRepeater.DataSource = HomePageHostPromo;
                        HostsTeaserRepeater.DataBind();
                        
                    }
                }
            }
        }
    }

    public class AdControl : BaseUserControl
    {
        public int increment { get; set; }
        public string AdSize { get; set; }
        public string incrementText { get; set; }
        public string AdPosition { get; set; }

        public string Story { get; set; }

		public string AdTagScript { get; set; }
		public string AdTag { get; set; }

		public int AdId { get; set; }

		public string extra_css { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                // For example, with AdPosition "top", increment 3 gives "top003", 12 gives
                // "top0012", and zero or a negative value gives "top99".
                if (increment > 0)
                {
                    incrementText = AdPosition + "00" + increment.ToString();
                }
                else
                {
                    incrementText = AdPosition + "99";
                }

                if (Story.IsSet())
                {
                    // The literal id="{0}" in Story becomes the position id, with a class
                    // attribute added only when extra_css is non-empty.
                    if (extra_css != null && extra_css != "")
                        Story = Story.Replace("id=\"{0}\"", "id=\"{0}\" class=\"{1}\"".Plug(AdPosition, extra_css));
                    else
                        Story = Story.Replace("id=\"{0}\"", "id=\"{0}\" ".Plug(AdPosition));
                }
            }
        }
    }
}
