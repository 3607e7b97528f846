using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class PopularShows : BaseUserControl
    {
        /// <summary>
        /// Binds the popular show promos on the first load only. A postback leaves the repeater as
        /// the markup or view state left it; base.OnLoad runs on every request.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // Only do load event once to improve performance
                if (!IsPostBack)
                {
                    thisPage = BasePage;

                    // The response is marked publicly cacheable for 4800 seconds (80 minutes).
                    // SetValidUntilExpires keeps the cached copy in use until then.
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // Promos are hidden on any template whose name contains "contentpage", in any
                    // letter case. When no template is set, they are shown.
                    if (Popular_Shows_Promos.Safe().Any() && !(thisPage.metaTags.Template != null && thisPage.metaTags.Template.ToLower().Contains("contentpage")))
                    {
                        PopularShowsMOTVRepeater.DataSource = Popular_Shows_Promos;
                        PopularShowsMOTVRepeater.DataBind();
                        PopularShowsMOTVRepeater.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }

        public BasePage thisPage;
        public List<Promo> Popular_Shows_Promos { get; set; }
        public string GenreName { get; set; }
    }
}
