using System;
using System.Web.UI;
using System.Web.Security;
using Elsavel.Data;
using Elsavel;
using System.IO;

namespace SyroVia.Admin
{
    public class AdminBasePage : System.Web.UI.Page
    {
        public Database db;
        public ICache cache;
        public ILog log;
        public GroupSettings Settings;

        /// <summary>
        /// The fields are set only after base.OnLoad returns, so they are null during base load
        /// handlers and earlier page events.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Create object
            this.db = new Database(null, null);
            this.cache = new AspNetCache();
            this.log = LogFactory.Create();
            this.Settings = new GroupSettings();
        }
    }
}
