/*
 * Admin page that clears the lock on a story record whose id is typed into a text box.
 * Submit_Click rejects an empty box or "0". Otherwise it sets locked to 0 and lockedby to an empty
 * string on the stories row with that id, and reports whether any row changed.
 */
using System;
using System.Configuration;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Elsavel;
using Elsavel.Admin.Authentication;

namespace SyroVia.Admin
{
    public class unlock : compass_base_page
    {
        protected Literal message;
        protected HtmlInputText storyID;
        protected Button Submit;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected void Submit_Click(object sender, EventArgs e)
        {
            // Uses the CompassConnectionStringASPNET setting, not the ConnectionString setting
            // used elsewhere.
            Elsavel.Data.Database db = new Elsavel.Data.Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"]);

            var storyID =  this.storyID.Value;

            if (storyID != "" && storyID != "0")
            {
                string query = "update stories set locked=0 , lockedby='' where id=" + storyID.ToInt();

                // The result is treated as an affected-row count, so 0 means no story has that id.
                int res = db.Execute(query);

                if (res > 0)
                    this.message.Text = "Compass record unlocked.";
                else
                    this.message.Text = "Compass record not unlocked. Contact Admin.";
            }
            else
            {
                this.message.Text = "Please enter a compass ID";
            }
        }
    }
}
