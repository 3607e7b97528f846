/*
 * Builds the portal footer on every load, postbacks included. It sets 80-minute public caching and
 * reads the portal home page through the BasePage cache helper. When that home page exists, it
 * binds the home page's More menu items to a repeater and hands popular-show promos to the
 * PopularShows child control. Popular_Shows_Promos and GenreName must be set by the host before
 * OnLoad runs. When a genre is given, the promos are narrowed to those whose marker text matches
 * it, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;
using Menu = Elsavel.Data.Menu;
using Elsavel;

namespace SyroVia.Controls
{
    public partial class FooterPortal : BaseUserControl
    {
        public Menu MoreYouMayBeInt = new Menu();
        public List<Promo> Popular_Shows_Promos { get; set; }
        public string GenreName { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            BasePage thisPage = this.BasePage;
            Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
            Response.Cache.SetCacheability(HttpCacheability.Public);
            Response.Cache.SetValidUntilExpires(true);

            PortalHomePage hp = thisPage.GetPortalHomePageFromCache(thisPage.cacheKeyHomePage, thisPage.website.portal_homepage.id, thisPage.website.id);

            // When no home page is returned, neither the More repeater nor the PopularShows
            // visibility is changed.
            if (hp != null)
            {

                #region More Menu
                if (hp.More_Menu != null)
                {
                    if (hp.More_Menu.ArrayOfMenuItems.Safe().Any())
                    {
                        MoreYouMayBeInt = hp.More_Menu;
                        RepeaterMoreYouMayBeInterested.DataSource = MoreYouMayBeInt.ArrayOfMenuItems;
                        RepeaterMoreYouMayBeInterested.DataBind();
                        RepeaterMoreYouMayBeInterested.Visible = true;
                    }
                }

                if (Popular_Shows_Promos.Safe().Any())
                {

                    // Visibility is decided before this filter runs. A genre that matches no promo
                    // therefore still shows the child control, but with an empty list.
                    if (GenreName.IsSet())
                        Popular_Shows_Promos =
                            Popular_Shows_Promos.FindAll(
                                promo => promo.marker_text.ToLowerInvariant() == GenreName.ToLowerInvariant())
                                .ToList();

                    PopularShowsOnMOTV.Popular_Shows_Promos = Popular_Shows_Promos;
                    PopularShowsOnMOTV.GenreName = GenreName;
                    PopularShowsOnMOTV.Visible = true;
                }
                else PopularShowsOnMOTV.Visible = false;

                #endregion


            }



        }




    }
}
