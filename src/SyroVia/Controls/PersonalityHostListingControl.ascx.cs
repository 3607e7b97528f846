/*
 * Lists the personalities linked to a show, keeping only those that can be fully loaded for the
 * current website and that have a cutout image. On the first request OnLoad loads each entry again
 * through PersonalityController and filters the list. It then binds the survivors to one of three
 * repeaters, chosen by the website type: network, magazine, or anything else treated as portal.
 * The magazine repeater's ItemCreated handler sets friendurl, the show's host-page link. The load
 * time is written as debug output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public class PersonalityHostListingControl : BaseUserControl
    {
        protected Panel PersonalityListingPanel;
        protected Panel networkPersonalityPanel;
        protected Repeater PersonalityRepeater;
        protected Panel magazinePersonalityPanel;
        protected Repeater PersonalityRepeater_Mag;
        protected Panel PortalPersonalityPanel;
        protected Repeater PersonalityRepeater_portal;

        /// <summary>
        /// The input list, set by the parent before OnLoad. Its entries only need a usable id,
        /// because each one is loaded again in full.
        /// </summary>
        public List<Personality_Host> personalityList { get; set; }
        public Show show { get; set; }


        /// <summary>
        /// Shared by the ItemCreated handler to build the show's base friendly URL.
        /// </summary>
        public Elsavel.Helper helper = new Elsavel.Helper();
        /// <summary>
        /// Overwritten for every magazine item. It depends only on show, so every item gets the
        /// same value.
        /// </summary>
        public string friendurl;

        protected override void OnLoad(EventArgs e)
        {
            // The listing is built only on the first request. On postback nothing here runs, not
            // even base.OnLoad.
            if (!IsPostBack)
            {
                // Times the whole load, including the per-personality lookups, for the debug
                // output at the end.
                var stopwatch = Stopwatch.StartNew();
                try
                {
                    base.OnLoad(e);
                    BasePage basePage = this.BasePage;

                    //Excute your code here
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // A null or empty input hides the whole listing, and no repeater is bound.
                    if (personalityList == null || personalityList.Count == 0)
                    {
                        PersonalityListingPanel.Visible = false;
                    }
                    else
                    {
                        // we should first loop through it and add only ones that are valid to the show
                        List<Personality_Host> phs = new List<Personality_Host>();
                        SyroVia.Web.PersonalityController pc = new SyroVia.Web.PersonalityController();
                        foreach (Personality_Host ph in personalityList)
                        {
                            Personality_Host ph_full = new Personality_Host();
                            // The arguments 1, 1 are passed through as given. The result replaces
                            // the empty instance created on the line above.
                            ph_full = pc.GetById(ph.id, basePage.websiteID, 1, 1);

                            // cms_name "FAILED" is how a lookup reports that no personality was
                            // found for this website. The case is only logged, and it depends on
                            // show being set.
                            if (ph_full.cms_name == "FAILED")
                            {
                                log.Debug(Elsavel.StringExtensions.Plug("PERSONALITY IS NOT FOUND RELATED TO SHOW: SHOW-ID: {0} PERSONID={1} FOR WEBSITE={2}", new object[] { show.ID, ph.id, basePage.websiteID }));
                            }

                            // sometimes the story might not be foundfor the website, account for this and remove personality from the list
                            if (ph_full.cms_name != "FAILED")
                            {
                                // A personality is kept only when both the lookup succeeded and
                                // cutout_image_url is neither null nor empty. For example, with 3
                                // inputs where one lookup fails and one has no image, phs ends up
                                // with 1 entry.
                                if (ph_full.cutout_image_url != null && ph_full.cutout_image_url != "")
                                    phs.Add(ph_full);
                            }
                        }

                        //we will now bind the remaining list to the show

                        // toggle...
                        if (basePage.website.website_type.ToLowerInvariant() == "network")
                        {
                            // Network sites bind the main repeater, show the network panel and
                            // hide the magazine panel.
                            PersonalityRepeater.DataSource = phs;
                            PersonalityRepeater.DataBind();
                            networkPersonalityPanel.Visible = true;
                            magazinePersonalityPanel.Visible = false;
                        }
                        else if (basePage.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            // Magazine sites bind their own repeater, which is wired to
                            // PersonalityRepeater_Mag_ItemCreated.
                            PersonalityRepeater_Mag.DataSource = phs;
                            PersonalityRepeater_Mag.DataBind();
                            networkPersonalityPanel.Visible = false;
                            magazinePersonalityPanel.Visible = true;
                        }
                        else
                        {
                            //portal
                            PersonalityRepeater_portal.DataSource = phs;
                            // Every other website type falls through to the portal repeater, and
                            // this branch is the only one that sets PortalPersonalityPanel.
                            PersonalityRepeater_portal.DataBind();
                            PortalPersonalityPanel.Visible = true;
                            networkPersonalityPanel.Visible = false;
                            magazinePersonalityPanel.Visible = false;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so the stopwatch lines after this block
                    // still run.
                    this.log.Exception(ex, ex.Message);
                }
                stopwatch.Stop();
                var ElapsedTicks = stopwatch.ElapsedTicks;
                // Debug.WriteLine is compiled only into DEBUG builds, so release builds produce no
                // timing output.
                Debug.WriteLine("personalityhostlistingcontrol_OnLoad=" + ElapsedTicks.ToString());
            }
        }

        /// <summary>
        /// Runs for each magazine repeater item while DataBind is executing. It reads show, so show
        /// must be set before OnLoad binds.
        /// </summary>
        protected void PersonalityRepeater_Mag_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            Personality_Host ph = (Personality_Host)e.Item.DataItem;
            string show_base_url = helper.GenerateBaseShowFriendlyURL(show);
            // For example, if the show base URL is "/show/abc/" and show.ID is 5, friendurl
            // becomes "/show/abc/hosts/5".
            friendurl = Elsavel.StringExtensions.Plug("{0}hosts/{1}", new object[] { show_base_url, show.ID });
        }
    }
}
