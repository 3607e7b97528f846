/*
 * Loads stored email templates by key and sends HTML email over SMTP. Recipient lists arrive as
 * delimited strings, and delivery happens only in the production environment.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using Elsavel;
using Elsavel.Data;
using System.Net.Mail;
using System.Configuration;

namespace EvleTra.Web
{
	/// <summary>
	/// MailMan provides methods of fetching and sending email
	/// 
	/// Usage:
	/// Email email = new Email();  //... populate the email object
	/// MailMan mail = new MailMan();
	/// mail.Send( email );
	/// </summary>
	public class MailMan
	{
		Elsavel.ICache cache;
		/// <summary>
		/// Without a cache argument an AspNetCache is used, and that cache is handed to each
		/// Database that GetEmail creates.
		/// </summary>
		public MailMan(Elsavel.ICache cache = null)
		{
			if (cache == null) cache = new Elsavel.AspNetCache();
			this.cache = cache;
		}

		public Email GetEmail(string key)
		{
			var db = new Database(null, cache);

			return db.Sproc("GetEmail")
				.Parameter("@Key", key)
				.GetTable()
				.ToEmail()
				;
		}

		public void Send(Email email)
		{
			MailMessage mm = new MailMessage();

			mm.Subject = email.subject;
			mm.Body = email.html_body;
			mm.IsBodyHtml = true;

			// Falls back to a fixed no-reply sender when email.from is not set.
			mm.From = new MailAddress(email.from.IsSet() ? email.from : "no-reply@mailer.example");

			if (email.to.IsSet())
			{
				// Recipients may be separated by ';' or ','. Each piece is added only when IsSet
				// passes for it.
				string[] emailarray = email.to.Split(new[] { ';', ',' });
				foreach (var str in emailarray)
				{
					if (str.IsSet()) mm.To.Add(str);
				}
			}

			if (email.cc.IsSet())
			{
				string[] emailarray = email.cc.Split(new[] { ';', ',' });
				foreach (var str in emailarray)
				{
					if (str.IsSet()) mm.CC.Add(str);
				}
			}

			if (email.bcc.IsSet())
			{
				string[] emailarray = email.bcc.Split(new[] { ';', ',' });
				foreach (var str in emailarray)
				{
					if (str.IsSet()) mm.Bcc.Add(str);
				}
			}

			var smtpHost = ConfigurationManager.AppSettings["SmtpHost"];

			var smtp = new SmtpClient(smtpHost);

			var envName = ConfigurationManager.AppSettings["EnvironmentName"];

			// The message is sent only when EnvironmentName is exactly "Prod". Anywhere else it is
			// built and then dropped without error.
			if (envName == "Prod")
			{
				smtp.Send(mm);
			}
		}
	}
}
