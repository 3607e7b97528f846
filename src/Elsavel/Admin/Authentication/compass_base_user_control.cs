/*
 * Base user control that declares shared fields for admin controls (host page, log, database,
 * cache, identity, API token, base address, alert text). Nothing here assigns them, and OnLoad
 * only turns off view state.
 */
using System;
using System.Web;
using System.Web.UI;
using Elsavel.Data;
using Elsavel;
using System.Security.Principal;

namespace Elsavel.Admin.Authentication
{
    public class compass_base_user_control : UserControl
    {
        protected compass_base_page BasePage;
        protected ILog log;
        protected Database ma;
        protected ICache cache;
        protected IIdentity identity;
        protected string apiToken;
        protected string baseAddress;
        protected string AlertMessage;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.EnableViewState = false;

        }
    }
}
