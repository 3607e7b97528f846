/*
 * Shows a promo panel and switches to a not-found panel when no promo was supplied; the header,
 * CSS class and extra text have defaults that a host can override.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Elsavel.Data;


namespace SyroVia.Controls
{
    public class PromoControl : BaseUserControl
    {
        #region Properties

        private int _StoryID_To_Use = 0;
        /// <summary>
        /// These defaults apply unless the host sets Class_To_Use, Header_To_Use or AdditionalText;
        /// the header default is markup.
        /// </summary>
        private string _Class_To_Use = "clear feature padding-bottom";
        private string _Header_To_Use = "<small>Show</small>";
        private string _AdditionalText = "";

        protected Panel PromoControlPanel;
        protected Panel PanelPromoNotFound;

        public Promo promo { get; set; }

        public int StoryID_To_Use
        {
            get { return _StoryID_To_Use; }
            set { _StoryID_To_Use = value; }
        }

        public string Class_To_Use
        {
            get { return _Class_To_Use; }
            set { _Class_To_Use = value; }
        }

        public string Header_To_Use
        {
            get { return _Header_To_Use; }
            set { _Header_To_Use = value; }
        }

        public string AdditionalText
        {
            get { return _AdditionalText; }
            set { _AdditionalText = value; }
        }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // base.OnLoad runs on every request. On postbacks the visibility switch does not
                // run.
                base.OnLoad(e);
                if (!IsPostBack)
                {
                    var basePage = BasePage;

                    Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                    Response.Cache.SetCacheability(HttpCacheability.Public);
                    Response.Cache.SetValidUntilExpires(true);

                    // A null promo hides the promo panel and shows the not-found panel; when a
                    // promo is present, both panels keep their markup visibility.
                    if (promo == null)
                    {
                        PromoControlPanel.Visible = false;
                        PanelPromoNotFound.Visible = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged and not rethrown, so the page still renders.
                log.Exception(ex, ex.Message);
            }
        }
    }
}
