/*
 * Binds the deals list that a parent control assigns before load, such as the portal home page, to
 * a repeater on the first request only. The response is marked publicly cacheable for 4800
 * seconds. Any failure is logged with its message and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls {
public partial class LatestDealsControl : BaseUserControl {
    public BasePage thisPage;

    public string GenreName { get; set; }

    public string LatestDealsRepeaterHeader { get; set; }
    public string LatestDealsRepeaterDesc { get; set; }
    public string LatestDealsRepeaterLink { get; set; }

    public List<Promo> LatestDeals { get; set; }


    protected override void OnLoad(EventArgs e) {
        try {
            // base.OnLoad and the binding both sit inside this check, so a postback skips both,
            // and the repeater relies on view state.
            if(!IsPostBack) {
                base.OnLoad(e);
                thisPage = this.BasePage;

                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                // With no deals the repeater is not bound and keeps its markup visibility.
                if(LatestDeals.Safe().Any()) {
                    LatestDealsRepeater.DataSource = LatestDeals;
                    LatestDealsRepeater.DataBind();
                    LatestDealsRepeater.Visible = true;
                }


            }
        } catch(Exception ex) {
            log.Exception(ex, ex.Message);
            throw ex;
        }
    }

    protected void LatestDealsRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e) {

    }
}
}
