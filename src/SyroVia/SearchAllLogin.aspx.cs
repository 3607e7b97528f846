/*
 * Checks a submitted username and password against two app settings; on a match it sets a session
 * flag and redirects to the search-all admin page, otherwise it shows an error.
 */
using System;
using System.Configuration;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace SyroVia
{
	public class SearchAllLogin :System.Web.UI.Page
	{
		protected string _username;
		protected string _password;
		protected string message;
		protected HtmlGenericControl messagediv;
		protected System.Web.UI.WebControls.TextBox osgusername;
		protected System.Web.UI.WebControls.TextBox osgpassword;
		protected System.Web.UI.WebControls.Button SubmitBtn;


		protected void LoginSubmit_Click(object sender, EventArgs e)
		{
            _username = ConfigurationManager.AppSettings["SearchUsername"];
            _password = ConfigurationManager.AppSettings["SearchPassword"];

            // Both fields must equal their settings exactly, so a case difference or an extra
            // space fails.
            if (osgusername.Text == _username && osgpassword.Text == _password)
			{
				Session["SearchAllLogin"] = "1";
				Response.Redirect("/Admin/SearchAll.aspx");
			}
			else
			{
				messagediv.Style.Value = "display:block;";
				// Both inputs are cleared, so after a failed attempt the fields come back empty.
				osgusername.Text = "";
				osgpassword.Text = "";
				message = "<p style='color:red;'>Invalid Username and/or Password</p>";
            }
		}
	}
}
