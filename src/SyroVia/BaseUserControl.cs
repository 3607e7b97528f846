/*
 * Base user control that, on load, copies the log, database, cache, API token and base address
 * from its hosting page and turns off view state.
 */
using System;
using System.Security.Principal;

namespace SyroVia
{
    public class BaseUserControl : System.Web.UI.UserControl
    {
        protected Elsavel.ILog log;
        protected Elsavel.Data.Database db;
        protected Elsavel.ICache cache;
        protected BasePage BasePage;
        protected IIdentity identity;
        protected string apiToken;
        protected string baseAddress;
        protected string AlertMessage;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The cast throws InvalidCastException if the hosting page is not a BasePage.
            BasePage = (BasePage)Page;
            log = BasePage.log;
            db = BasePage.db;
            cache = BasePage.cache;
            apiToken = BasePage.apiToken;
            baseAddress = BasePage.baseAddress;
            EnableViewState = false;
        }
    }
}
