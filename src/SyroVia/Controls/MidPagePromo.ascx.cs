/*
 * Copies a mid-page newsletter promo into public fields for the markup to show, but only on the
 * first load of a "network" type website. The promo is used when midpagePromo exists with a
 * positive id and a cms_name other than "FAILED"; otherwise the panel is hidden. On other site
 * types the panel's visibility is left unchanged.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;

using Elsavel;
using Elsavel.Data;

using SyroVia.Web;

using log4net;

namespace SyroVia.Controls
{
	public class MidPagePromo : BaseUserControl
	{
		protected Panel MidPagePromoPanel;

		//for inpage online newsletter/email promo signup

		public string Title;
		public string Story;
		public string newsletterurl;
		public Promo midpagePromo;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			var page = this.BasePage;

			Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
			Response.Cache.SetCacheability(HttpCacheability.Public);
			Response.Cache.SetValidUntilExpires(true);

			if (!this.Page.IsPostBack)
			{
				var s = page.website.website_type.ToLowerInvariant();
				if (s == "network")
				{
					if (midpagePromo != null && midpagePromo.id > 0)
					{
						var p = midpagePromo;
						if (p != null && p.cms_name != "FAILED")
						{
							Title = p.display_name_headline;
							Story = p.description;
							newsletterurl = p.url_link_to_item;
						}
						else
							MidPagePromoPanel.Visible = false;
					}
					else
						MidPagePromoPanel.Visible = false;
				}
			}
		}
	}
}
