/*
 * A page whose load handler runs a fixed HTML fragment through string helpers. It finds the "<img"
 * positions and slices out the first image tag's attributes. It then pulls the number that follows
 * "wp-image-" in that tag's class. The static getBetween helper does both slices and returns an
 * empty string instead of failing when a marker is absent.
 */
using Google.Apis.Indexing.v3;
using log4net;
using Newtonsoft.Json;
using SyroVia.Web;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Web.Security;
using System.Web.UI;
using Elsavel;
using Elsavel.Data;

namespace SyroVia._Generator
{
	public partial class WebForm1 : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			// Sample input: paragraphs of article HTML whose first img tag carries a wp-image-
			// class, which the steps below parse.
			string html = @"
                    <p><img class=""aligncenter size-full wp-image-13004"" src=""http://www.sample-publisher.example/files/2018/07/Buckeye-Firearms-Association-3.jpg"" alt=""Buckeye-Firearms-Association-3"" width=""1366"" height=""841"" />A Columbus Common Pleas Court granted a permanent injunction against the City of Columbus, forbidding it from enforcing its ban against bump stocks.</p><p></p><p>Buckeye Firearms Foundation and Ohioans for Concealed Carry lodged the suits soon after the ordinance was passed by City Council.</p><p></p><p>In a strongly worded final judgement, Cain dismantled the argument put forth by Columbus that it had the right to pass the ordinance against so-called bump stocks or trigger enhancers, despite the fact that Ohio state law expressly forbids cities from passing their own firearms laws.</p><p></p><p>Judge Cain wrote in the ruling, ""Columbus' logic doesn't work. It is clear that a bumpstock is a component of a firearm. Since this is so, the Bump-Stock Ban forbids something that state law allows, i.e. ownership of firearm components. The BumpStock Ban is in conflict with R.C. 9.68.""</p><p></p><p>""This is exactly what we expected. We told the city that it could not pass any gun laws. But they ignored us and did it anyway. This victory is not a surprise, but it should be a warning to other cities in Ohio. Buckeye Firearms Association will not tolerate infringements against the Second Amendment and will take action against any city that passes unconstitutional laws."" - Dean Rieck, Executive Director of Buckeye Firearms Association.</p><p></p><p>Rieck went on to criticize the city for wasting taxpayer dollars. ""Not only has Columbus lost this lawsuit. They will now be forced to pay all attorney fees and legal costs. Instead of using that money for legitimate programs that would reduce crime, they have just thrown their money away on a completely useless lawsuit everyone knew they would lose. For what? To make a political statement? It's a shameful waste.""</p><p></p><p>A similar suit has been filed against Cincinnati, which is still ongoing.</p><p></p><p>&nbsp;</p><p></p><p>Buckeye Firearms Association is a grassroots organization dedicated to defending and advancing the right of citizens to own and use firearms for all legal activities, including self-defense, hunting, competition, and recreation.</p><p></p><p>&nbsp;</p><p></p><p>For more information, visit <a href=""https://www.buckeyefirearms.org/buckeye-firearms-association"" target=""_blank"">buckeyefirearms.org</a>.</p><p></p><p>&nbsp;</p><p></p><p>&nbsp;</p> 
                    ";

			List<int> results = html.AllIndexesOf("<img");

			// Takes the text after the first "<img" up to the next " />", which is the tag's
			// attribute list without its delimiters.
			string img_tag = getBetween(html, "<img", " />");
			// With the sample, the slice after "wp-image-" up to the next double quote is "13004",
			// the end of the class attribute.
			string upload_id = getBetween(img_tag, "wp-image-", "\"");
		}

		/// <summary>
		/// Returns the text between the first strStart and the first strEnd after it, or an empty
		/// string when either marker is missing. Example: getBetween("x[ab]y", "[", "]") gives
		/// Start 2 and End 4, so the result is "ab".
		/// </summary>
		public static string getBetween(string strSource, string strStart, string strEnd)
		{
			if (strSource.Contains(strStart) && strSource.Contains(strEnd))
			{
				int Start, End;
				Start = strSource.IndexOf(strStart, 0) + strStart.Length;

				// End is searched from Start, not from 0. If strEnd occurs only before strStart,
				// IndexOf gives -1 and Substring throws ArgumentOutOfRangeException, even though
				// both Contains checks passed.
				End = strSource.IndexOf(strEnd, Start);

				return strSource.Substring(Start, End - Start);
			}
			else
			{
				return "";
			}

		}
	}
}
