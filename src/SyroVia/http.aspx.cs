/*
 * Code-behind for a Web Forms page that declares one form control and whose load handler does
 * nothing.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO.Compression;
using System.Data.Sql;
using System.Data.SqlClient;
using SyroVia.Web;
using RestSharp;

namespace SyroVia
{
	public class http : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;

		protected void Page_Load(object sender, EventArgs e)
		{

		}
	}
}
