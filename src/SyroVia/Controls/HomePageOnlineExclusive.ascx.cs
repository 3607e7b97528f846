/*
 * Binds the host-supplied online-exclusive promos into a repeater on network sites and hides the
 * panel when no list is given; the response is marked publicly cacheable for 80 minutes. Each
 * promo with time text gets an HTML time label as its repeater item is created.
 */
using Newtonsoft.Json;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;
using static System.Net.Mime.MediaTypeNames;

namespace SyroVia.Controls
{
    public partial class HomePageOnlineExclusive : BaseUserControl
    {
        #region Public Properties
        public List<Promo> HomePageOnlineExclusivePromo
        {
            get;
            set;
        }

        public string WebsiteType
        {
            get;
            set;
        }

        public string promoHTML;
        #endregion Public Properties

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            BasePage thisPage = BasePage;

            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800.00));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            if (!this.Page.IsPostBack)
            {
                // The host must set WebsiteType; a non-network site with a list keeps the panel
                // visible but leaves the repeater unbound.
                if (HomePageOnlineExclusivePromo != null && WebsiteType.ToLowerInvariant() == "network")
                {
                    onlineExclusiveRepeater.DataSource = HomePageOnlineExclusivePromo;
                    onlineExclusiveRepeater.DataBind();
                }

                if (HomePageOnlineExclusivePromo == null)
                    OnlineExlusivesPanel.Visible = false;
            }
        }
        protected void onlineExclusiveRepeater_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            Promo p = (Promo)e.Item.DataItem;

            // DataItem is null when items are rebuilt from view state, so the check is needed. For
            // example, time_text "8:00 PM" sets html on the promo object itself to "<span
            // class='highlight'>8:00 PM</span> ET".
            if (p != null && p.time_text.IsSet())
                p.html = "<span class='highlight'>{0}</span> ET".Plug(p.time_text);
        }
    }
}
