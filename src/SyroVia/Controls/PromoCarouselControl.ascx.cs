/*
 * Shows a magazine homepage's online exclusive promos in one of two carousels, chosen by the
 * website type. On first load it takes the homepage's promo list and optionally appends the TV
 * promo. It then binds either the magazine or the magazine-premium repeater and toggles the
 * matching panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public partial class PromoCarouselControl : BaseUserControl
    {
        #region Properties

        public List<Promo> OnlineExclusivePromos { get; set; }
        public MagazineHomePage magazineHomepage { get; set; }
        /// <summary>
        /// When true, the homepage's TV promo is appended to the promo list before binding, but
        /// only if both the TV promo and the list are non-null.
        /// </summary>
        public bool useMagazinePremium2ndlayout { get; set; }
        #endregion

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    // base.OnLoad sits inside the first-load check here, so it runs only on a
                    // request that is not a postback.
                    base.OnLoad(e);

                    var page = BasePage;

                    // Marks the response publicly cacheable for 4800 seconds, which is 80 minutes.
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    //Get all promos in the API call that was passed in.
                    OnlineExclusivePromos = magazineHomepage.Online_Exclusive_Promos;

                    // add in the TV promo
                    if (useMagazinePremium2ndlayout)
                        if (magazineHomepage.TV_Promo != null && OnlineExclusivePromos != null)
                            OnlineExclusivePromos.Add(magazineHomepage.TV_Promo);

                    //Magazine
                    if (OnlineExclusivePromos != null)
                    {
                        // Type "magazine" shows MagazinePanel and hides the premium panel, while
                        // "magazinepremium" does the reverse. Any other type, or an empty list,
                        // leaves both panels as the markup sets them.
                        if (page.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            if (OnlineExclusivePromos.Safe().Any())
                            {
                                MagazineOnlineExclusivePromoRepeater.DataSource = OnlineExclusivePromos;
                                MagazineOnlineExclusivePromoRepeater.DataBind();
                                MagazineOnlineExclusivePromoRepeater.Visible = true;
                                MagazinePanel.Visible = true;
                                MagazinePremiumPanel.Visible = false;
                            }
                        }

                        //MagazinePremium
                        if (page.website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            if (OnlineExclusivePromos.Safe().Any())
                            {
                                MagazinePremiumOnlineExclusivePromoRepeater.DataSource = OnlineExclusivePromos;
                                MagazinePremiumOnlineExclusivePromoRepeater.DataBind();
                                MagazinePremiumOnlineExclusivePromoRepeater.Visible = true;
                                MagazinePanel.Visible = false;
                                MagazinePremiumPanel.Visible = true;
                            }
                        }
                    }
                    else
                        return;
                }
            }
            catch (Exception ex)
            {
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }

        #endregion
    }
}
