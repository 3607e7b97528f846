/*
 * Prepares an ad slot on first load only, not on postback. It builds incrementText from the
 * position and increment, and rewrites the id placeholder in the Story markup so it carries the
 * position and an optional CSS class.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public class AdControlMagSales : BaseUserControl
    {
        #region properties
        public int increment { get; set; }
        public string AdSize { get; set; }
        public string incrementText { get; set; }
        public string AdPosition { get; set; }
        public string Story { get; set; }
        public string AdTagScript { get; set; }
        public string AdTag { get; set; }
        public int AdId { get; set; }
        public string extra_css { get; set; }
        public string magzineSalesImageURL { get; set; }
        public string magzineSalesTargetURL { get; set; }
        #endregion
        protected override void OnLoad(EventArgs e)
        {
            if (!IsPostBack)
            {
                // This is plain concatenation, not padding: AdPosition "top" with increment 3
                // gives "top003", and with 12 gives "top0012". A zero or negative increment gives
                // "top99".
                if (increment > 0)
                {
                    incrementText = AdPosition + "00" + increment.ToString();
                }
                else
                {
                    incrementText = AdPosition + "99";
                }

                if (Story.IsSet())
                {
                    // Story must contain the literal text id="{0}" for anything to change, and
                    // each occurrence is replaced with the Plug output. A class attribute is added
                    // only when extra_css is neither null nor empty.
                    if (extra_css != null && extra_css != "")
                        Story = Story.Replace("id=\"{0}\"", "id=\"{0}\" class=\"{1}\"".Plug(AdPosition, extra_css));
                    else
                        Story = Story.Replace("id=\"{0}\"", "id=\"{0}\" ".Plug(AdPosition));
                }
            }
        }
    }
}
