/*
 * Returns email content by id. EmailController asks EmailControllerService, which reads the record
 * through a new Database and converts it with ToEmail. A null result is turned into an exception.
 * Any exception is logged and answered with an Email whose cms_name is FAILED and whose
 * cms_description holds the message.
 */
using System;
using System.Web;
using System.Web.Http;
using Elsavel.Data;

namespace SyroVia.Web
{
	public class EmailController : BaseController
	{

		public Elsavel.Data.Email Get(int id)
		{

			try
			{
				EmailControllerService emailControllerService = new EmailControllerService();
				Elsavel.Data.Email returnValue = new Elsavel.Data.Email();

				returnValue = emailControllerService.GetContentById(id);

				if (returnValue == null)
				{
					throw new Exception("Content was not returned.");
				}
				return returnValue;
			}
			catch (Exception ex)
			{
				log.Exception(ex, "Email Content Error");
				Elsavel.Data.Email errorReturnValue = new Elsavel.Data.Email();
				errorReturnValue.cms_name = "FAILED";
				errorReturnValue.cms_description = "Exception: " + ex.Message;
				return errorReturnValue;
			}
		}
	}

	public class EmailControllerService
	{
		public Elsavel.Data.Email GetContentById(int id)
		{
			Elsavel.Data.Email returnValue = new Elsavel.Data.Email();
			Elsavel.Data.Database data = new Database();

			returnValue = data.Get(id).ToEmail();

			return returnValue;
		}
	}

}
