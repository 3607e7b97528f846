/*
 * Exposes public fields for an audio URL, title, poster and analytics beacon, each null until a
 * caller sets it; OnLoad does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Data;
using Elsavel;


namespace SyroVia.Controls
{
    public partial class AudioPlayerTop : BaseUserControl
    {
        public string audio_url = null;
		public string audio_title = null;
		public string audio_poster = null;
		public string mediaAnalyticsBeacon = null;

        protected override void OnLoad(EventArgs e)
        {
			

        }
    }
}
