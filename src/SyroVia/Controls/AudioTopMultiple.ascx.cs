/*
 * Exposes one settable analytics beacon string and overrides OnLoad with an empty body, so loading
 * does no work.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;
using Elsavel;


namespace SyroVia.Controls
{
    public partial class AudioTopMultiple : BaseUserControl
    {
        public string mediaAnalyticsBeacon { get; set; }
        
        protected override void OnLoad(EventArgs e)
        {
            

        }
		

	}
}
