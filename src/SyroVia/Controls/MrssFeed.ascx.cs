/*
 * Holds an MRSS feed for its markup; Prepare must be called with a feed before the control loads,
 * or OnLoad throws.
 */
using System;
using System.Web;

namespace SyroVia.Controls
{
    public class MrssFeedControl : System.Web.UI.UserControl
    {
        #region Class Variables

        public MrssFeed mrssFeed;

        #endregion

        #region Methods

        public void Prepare(MrssFeed mrssFeed)
        {
            this.mrssFeed = mrssFeed;
        }

        #endregion

        #region Events

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this.mrssFeed == null) throw new Exception("MRSS feed is not set");
        }

        #endregion
    }
}
