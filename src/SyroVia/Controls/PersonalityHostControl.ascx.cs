/*
 * Shows one personality or host that the parent control passes in through promo. The story ID, CSS
 * class, header markup and additional text properties just store values with defaults, and nothing
 * in this class reads them. OnLoad makes the whole page response publicly cacheable and, when
 * promo is missing, swaps the content panel for the not-found panel.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public class PersonalityHostControl : BaseUserControl
    {
        protected Panel PersonalityHostControlPanel;
        protected Panel panel_not_found;

        /// <summary>
        /// Set by the parent before OnLoad runs; if it is still null at load time, the control
        /// switches to its not-found state.
        /// </summary>
        public Personality_Host promo { get; set; }

        private int _StoryID_To_Use = 0;
        public int StoryID_To_Use
        {
            get { return _StoryID_To_Use; }
            set { _StoryID_To_Use = value; }
        }
        private string _Class_To_Use = "clear feature padding-bottom";
        public string Class_To_Use
        {
            get { return _Class_To_Use; }
            set { _Class_To_Use = value; }
        }

        private string _Header_To_Use = "<small>Show</small>";
        public string Header_To_Use
        {
            get { return _Header_To_Use; }
            set { _Header_To_Use = value; }
        }

        private string _AdditionalText = "";
        public string AdditionalText
        {
            get { return _AdditionalText; }
            set { _AdditionalText = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                BasePage basePage = this.BasePage;

                //Excute your code here
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                // With the 4800-second (80-minute) expiry set just above, this makes the page
                // publicly cacheable. Response belongs to the whole page, so these settings affect
                // every control on it.
                Response.Cache.SetCacheability(HttpCacheability.Public);
                // Tells the ASP.NET output cache to ignore client Cache-Control headers that would
                // otherwise drop the cached copy before it expires.
                Response.Cache.SetValidUntilExpires(true);

                // null check
                if (promo == null)
                {
                    // Both panels are flipped so the markup shows the not-found block instead of
                    // an empty host section.
                    PersonalityHostControlPanel.Visible = false;
                    this.panel_not_found.Visible = true;
                }
            }
            catch (Exception ex)
            {
                // Errors, including any from base.OnLoad, are logged and swallowed, so the page
                // still renders with the panels at their markup defaults.
                this.log.Exception(ex, ex.Message);
            }
        }
    }
}
