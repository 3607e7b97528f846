/*
 * Fills the About section of a show page. On the first request OnLoad copies the show's title and
 * story into public properties, builds a cleaned friendly URL, and shows either the network or the
 * magazine panel, depending on the website type. A missing show or an empty story hides both
 * panels. Errors are logged and rethrown, so they reach the page.
 */
using System;
using System.Diagnostics;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public class ShowAboutControl : BaseUserControl
    {
        protected Panel ShowAboutPanel_Network;
        protected Panel ShowAboutPanel_Mag;

        /// <summary>
        /// Set by the parent before OnLoad.
        /// </summary>
        public Show show { get; set; }

        public string Title { get; set; }
        public string Story { get; set; }
        /// <summary>
        /// Filled in OnLoad from the show's FriendlyUrl and Title.
        /// </summary>
        public string friendlyURL { get; set; }
        /// <summary>
        /// On Page Load
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Nothing runs on postback, including base.OnLoad and the timing.
            if (!IsPostBack)
            {
                var stopwatch = Stopwatch.StartNew();
                try
                {
                    base.OnLoad(e);
                    BasePage basePage = this.BasePage;

                    //Excute your code here
                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // Only an empty story hides the section; a null Story passes this check.
                    if (show != null && show.Story != "")
                    {
                        // call helper
                        Elsavel.Helper helper = new Elsavel.Helper();
                        // Passes both the stored friendly URL and the title to the helper.
                        friendlyURL = helper.CleanUpFriendlyURL(show.FriendlyUrl, show.Title);

                        Title = show.Title;
                        Story = show.Story;

                        // toggle
                        if (basePage.website.website_type.ToLowerInvariant() == "magazine")
                        {
                            ShowAboutPanel_Network.Visible = false;
                            // "magazine" and "magazinepremium" both use the magazine panel.
                            ShowAboutPanel_Mag.Visible = true;
                        }
                        else if (basePage.website.website_type.ToLowerInvariant() == "magazinepremium")
                        {
                            ShowAboutPanel_Network.Visible = false;
                            ShowAboutPanel_Mag.Visible = true;
                        }
                        else if (basePage.website.website_type.ToLowerInvariant() == "network")
                        {
                            // Website types other than magazine, magazinepremium and network
                            // change neither panel, so both keep their markup defaults.
                            ShowAboutPanel_Network.Visible = true;
                            ShowAboutPanel_Mag.Visible = false;
                        }
                    }
                    else
                    {
                        // With no show or an empty story, both panels are hidden whatever the
                        // website type.
                        ShowAboutPanel_Network.Visible = false;
                        ShowAboutPanel_Mag.Visible = false;
                    }

                }
                catch (Exception ex)
                {
                    this.log.Exception(ex, ex.Message);
                    // Unlike the other controls in this group, this one rethrows after logging, so
                    // the timing lines below are skipped on error.
                    throw ex;
                }
                stopwatch.Stop();
                var ElapsedTicks = stopwatch.ElapsedTicks;
                // Raw Stopwatch ticks, written only in DEBUG builds.
                Debug.WriteLine("showaboutcontrol_OnLoad=" + ElapsedTicks.ToString());
            }
        }
    }
}
