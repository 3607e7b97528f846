/*
 * Binds the host-supplied podcast promos into a repeater on network home pages, with the response
 * marked publicly cacheable for 4800 seconds.
 */
using Newtonsoft.Json;
using SyroVia.Web;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class HomePagePodcast : BaseUserControl
    {
        #region Public Properties

        /// <summary>
        /// Set by the host before load; a null list skips binding.
        /// </summary>
        public List<Promo> HomePagePodcastPromo
        {
            get;
            set;
        }

        public string WebsiteType
        {
            get;
            set;
        }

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
                // The site type is read from the page's website, not from the WebsiteType
                // property; other types, a null list or a postback leave the repeater unbound.
                if (HomePagePodcastPromo != null && thisPage.website.website_type.ToLowerInvariant() == "network")
                {
                    podcastRepeater.DataSource = HomePagePodcastPromo;
                    podcastRepeater.DataBind();
                }
            }
        }
    }
}
