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
        /// The fields are set before base.OnLoad raises Load, so Page_Load handlers can use them;
        /// they are null only during earlier page events.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Create object
            this.db = new Database(null, null);
            this.cache = new AspNetCache();
            this.log = LogFactory.Create();
            this.Settings = new GroupSettings();

            base.OnLoad(e);
        }
    }
}
