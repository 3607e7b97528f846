/*
 * Loads the newsletter sign-up text for network and portal home pages from group settings and a
 * CMS content page, on the first request only. Network sites use newsletterPanel, and portal sites
 * swap it for PoralNewsletterPanel. Both read the sign-up URL and the content page id from
 * settings, and hide their panel when no usable page is found. Title, Story and newsletterurl are
 * left for the markup.
 */
using ImageProcessor;
using ImageProcessor.Plugins.WebP;
using Newtonsoft.Json;
using SyroVia.Web;
using System;
using System.Linq;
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
    public partial class HomePageNewsletterSignup : BaseUserControl
    {
        public string Title;
        public string Story;
        public string newsletterurl;

        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                base.OnLoad(e);
                BasePage thisPage = BasePage;

                // Group setting keys are matched case-insensitively by upper-casing both sides; a
                // missing newsletterURL setting gives an empty URL.
                if (!this.Page.IsPostBack && thisPage.website.website_type.ToLowerInvariant() == "network")
                {
                    GroupSetting groupset = thisPage.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "newsletterURL".ToUpper());
                    newsletterurl = groupset == null ? "" : groupset.Value.ToString();

                    GroupSetting groupsetContent = thisPage.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "NewsletterContentID".ToUpper());
                    // A missing or non-positive NewsletterContentID hides the panel without a
                    // database call.
                    int newsletterContentID = groupsetContent == null ? 0 : groupsetContent.Value.ToInt();
                    if(newsletterContentID > 0)
                    {
                        ContentPage cp = db.Get(newsletterContentID).ToContentPage();
                        // A page whose cms_name is "FAILED" is treated like a missing page and
                        // hides the panel.
                        if(cp != null && cp.cms_name != "FAILED")
                        {
                            Title = cp.display_name_headline;
                            Story = cp.story;
                        }
                        else
                        {
                            newsletterPanel.Visible = false;
                        }
                    }
                    else
                    {
                        newsletterPanel.Visible = false;
                    }
                }

                // Portal sites repeat the same lookups, but first hide newsletterPanel and show
                // PoralNewsletterPanel, hiding that again if no page is found. Other site types
                // leave both panels as the markup set them.
                if (!this.Page.IsPostBack && thisPage.website.website_type.ToLowerInvariant() == "portal")
                {
                    newsletterPanel.Visible = false;
                    PoralNewsletterPanel.Visible = true;

                    GroupSetting groupset = thisPage.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "newsletterURL".ToUpper());
                    newsletterurl = groupset == null ? "" : groupset.Value.ToString();

                    GroupSetting groupsetContent = thisPage.groupSettings.FirstOrDefault(f => f.Key.ToUpper() == "NewsletterContentID".ToUpper());
                    int newsletterContentID = groupsetContent == null ? 0 : groupsetContent.Value.ToInt();
                    if (newsletterContentID > 0)
                    {
                        ContentPage cp = db.Get(newsletterContentID).ToContentPage();
                        if (cp != null && cp.cms_name != "FAILED")
                        {
                            Title = cp.display_name_headline;
                            Story = cp.story;
                        }
                        else
                        {
                            PoralNewsletterPanel.Visible = false;
                        }
                    }
                    else
                    {
                        PoralNewsletterPanel.Visible = false;
                    }
                }
            }
        }
    }
}
