/*
 * Declares a user control that opens a Database on the Compass connection string when created and
 * holds a compassUserId field; its load override has an empty body.
 */
using System;
using System.Configuration;
using System.Web.UI.WebControls;
using Elsavel.Data;
using Elsavel.Admin.Authentication;

namespace Elsavel
{
    public partial class AddPhotoPack : compass_base_user_control
    {

        public Database db = new Database(ConfigurationManager.AppSettings["CompassConnectionStringASPNET"], null);
        public int compassUserId;
        protected override void OnLoad(EventArgs e)
        {


        }

    }
}
