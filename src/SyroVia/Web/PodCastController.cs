/*
 * Serves podcast data over Web API. Get builds one podcast from db with its related ad tags,
 * hosts, show and video. GetRelated asks PodcastService for related podcasts. GetFromRssFeed
 * downloads an RSS feed and maps each item element to a PodCast. Before the request and again
 * after any redirect, the feed address goes through IsPublicHttpUrl, which resolves the host and
 * refuses non-HTTP schemes and private or local addresses. Get and GetRelated turn any exception
 * into a PodCast whose cms_name is "FAILED" and whose cms_description holds the message, so
 * callers receive errors as data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Http;
using System.Xml;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Web
{
	public class PodCastController : BaseController
	{
		public Elsavel.Data.PodCast Get(int id)
		{

			try
			{
				var returnValue = new Elsavel.Data.PodCast();

				if (returnValue == null)
				{
					throw new Exception("Podcast was not returned.");
				}

				returnValue = db.Get(id).ToPodCast();
				returnValue.ad_tag_list = db.GetRelated(AdTagsDisplay.Category, id, 0).ToAdTagsDisplays();
				returnValue.personality_list = db.GetRelated(Personality_Host.Category, id, 1).ToPersonality_Hosts();

				var podcast_show_id = returnValue.show;
				// The show is loaded only for a positive show id; zero or a negative value leaves
				// podcast_show unset.
				if (podcast_show_id > 0)
					returnValue.podcast_show = db.Get(podcast_show_id).ToShow();

				returnValue.podcast_video = db.GetRelated(Video.Category, id, 2).ToVideo();
				return returnValue;

			}
			catch (Exception ex)
			{
				PodCast errorreturnValue = new PodCast();
				errorreturnValue.cms_name = "FAILED";
				errorreturnValue.cms_description = "Exception: " + ex.Message;
				return errorreturnValue;
			}
		}
		public List<Elsavel.Data.PodCast> GetFromRssFeed(string feed_url)
		{
			var returnValue = new List<PodCast>();

			Uri feedUri;
			if (!Uri.TryCreate(feed_url, UriKind.Absolute, out feedUri) || !IsPublicHttpUrl(feedUri))
				throw new ArgumentException("Feed URL is not allowed.", "feed_url");

			WebRequest request = WebRequest.Create(feedUri);

			request.Method = "GET";
			request.ContentType = "application/rss+xml";
			request.Timeout = 100000;

			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			// ResponseUri is the final address after redirects, so a public feed that redirects to
			// a local host is refused too; the response is closed before throwing.
			if (!IsPublicHttpUrl(response.ResponseUri))
			{
				response.Close();
				throw new ArgumentException("Feed URL is not allowed.", "feed_url");
			}
			string results = "";

			using (var streamReader = new System.IO.StreamReader(response.GetResponseStream()))
			{

				results = streamReader.ReadToEnd().Trim();

				// Dropping the itunes: prefix lets elements such as itunes:summary be found below
				// as plain summary. &reg; is not a predefined XML entity and would make LoadXml
				// throw, so it is swapped for a placeholder that is restored in the summary text.
				string correctedReults = results.Replace("itunes:", "").Replace("&reg;", "{{reg}}");

				XmlDocument xDoc = new XmlDocument();
				// With no resolver, DTDs and external entities referenced by the feed are not
				// fetched while parsing.
				xDoc.XmlResolver = null;
				xDoc.LoadXml(correctedReults);
				//remove the default xmlns attribute from the root element
				xDoc.DocumentElement.RemoveAttribute("xmlns");


				XmlNodeList iList = xDoc.GetElementsByTagName("item");
				for (int i = 0; i < iList.Count; i++)
				{
					PodCast episode = new PodCast();
					XmlNode channel = iList[i];

					// SelectSingleNode returns null when pubDate or title is absent, so such an
					// item throws, and nothing in this method catches it.
					DateTime publishDate = channel.SelectSingleNode("pubDate").InnerText.ToDate();
					episode.startpublishdate = publishDate;

					string title = HttpUtility.HtmlEncode(channel.SelectSingleNode("title").InnerText);
					episode.display_name_headline = title;
					episode.cms_name = title;
					episode.meta_page_title = title;
					episode.link_headline = title;

					// The summary loses its line breaks and is HTML-encoded, then {{reg}} goes
					// back to &reg;. With no summary, the raw description is used instead.
					string tease = channel.SelectSingleNode("summary") == null ? "" : HttpUtility.HtmlEncode(channel.SelectSingleNode("summary").InnerText.Replace("\r", "").Replace("\n", "")).Replace("{{reg}}", "&reg;");
					string description = channel.SelectSingleNode("description") == null ? "" : channel.SelectSingleNode("description").InnerText;


					if (tease == "")
						tease = description;
					// Removes HTML tags <> details
					episode.teaser = System.Text.RegularExpressions.Regex.Replace(Regex.Replace(tease, "&lt;.+?&gt;|&nbsp;", " ").Trim(), "\\\"", "&quot;").Replace("&amp;nbsp;", "");

					// Tags appear here only in encoded form, so the lazy pattern matches
					// &lt;...&gt; and &nbsp;. For example, "Hi&lt;br/&gt;there" becomes "Hi
					// there".
					episode.cms_description = Regex.Replace(description, "&lt;.+?&gt;|&nbsp;", " ").Trim().Replace("\r", "").Replace("\n", "").Replace("&amp;nbsp;", "");
					// Same transformation as the teaser: tags become spaces, then each double
					// quote becomes &quot;.
					episode.meta_description = System.Text.RegularExpressions.Regex.Replace(Regex.Replace(tease, "&lt;.+?&gt;|&nbsp;", " ").Trim(), "\\\"", "&quot;").Replace("&amp;nbsp;", "");

					XmlNode item_episodenumber = channel.SelectSingleNode("episode");
					if (item_episodenumber != null)
						episode.episode_number = item_episodenumber.InnerText.ToInt();
					else
						episode.episode_number = 0;

					XmlNode keywords = channel.SelectSingleNode("keywords");
					// Keywords fall back to the encoded title when the element is absent or empty.
					episode.keywords = keywords != null && !string.IsNullOrEmpty(keywords.InnerText) ? HttpUtility.HtmlEncode(keywords.InnerText) : title;


					XmlNode enclosure = channel.SelectSingleNode("enclosure");
					// The enclosure element and its type and url attributes are required; if one
					// is missing, this throws. A type such as video/mp4 is tagged video, and
					// anything else, such as audio/mpeg, is tagged audio.
					string stype = enclosure.Attributes["type"].Value;
					if (stype.ToLowerInvariant().Contains("video"))
						episode.media_type = "video";
					else
						episode.media_type = "audio";

					string media_url = enclosure.Attributes["url"].Value;
					episode.media_url = media_url;

					if (channel.SelectSingleNode("link") != null)
						episode.friendly_url = channel.SelectSingleNode("link").InnerText;
					else
						episode.friendly_url = "";

					// The id is the item's zero-based position in the feed.
					episode.id = i;


					returnValue.Add(episode);
				}
			}
			return returnValue;
		}

		private static bool IsPublicHttpUrl(Uri uri)
		{
			// Only absolute http or https URLs pass. A host that fails to resolve, or resolves to
			// no addresses, is refused.
			if (uri == null || !uri.IsAbsoluteUri || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
				return false;

			IPAddress[] addresses;
			try
			{
				addresses = Dns.GetHostAddresses(uri.DnsSafeHost);
			}
			catch (Exception)
			{
				return false;
			}
			if (addresses.Length == 0)
				return false;

			foreach (var address in addresses)
			{
				// IPv4-mapped IPv6 addresses are unwrapped so the IPv4 range checks apply to them.
				// Every resolved address must pass, so one private address refuses the whole host.
				var ip = address.IsIPv4MappedToIPv6 ? address.MapToIPv4() : address;
				if (IPAddress.IsLoopback(ip) || ip.IsIPv6LinkLocal || ip.IsIPv6SiteLocal || ip.Equals(IPAddress.Any) || ip.Equals(IPAddress.IPv6Any))
					return false;
				byte[] b = ip.GetAddressBytes();
				if (ip.AddressFamily == AddressFamily.InterNetwork)
				{
					// Refuses 0/8, 10/8, 127/8, 172.16/12, 192.168/16, 169.254/16 and 100.64/10.
					if (b[0] == 0 || b[0] == 10 || b[0] == 127 || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) || (b[0] == 192 && b[1] == 168) || (b[0] == 169 && b[1] == 254) || (b[0] == 100 && b[1] >= 64 && b[1] <= 127))
						return false;
				}
				else if ((b[0] & 0xFE) == 0xFC)
				{
					// An IPv6 first byte of FC or FD falls in fc00::/7, the unique local range.
					return false;
				}
			}
			return true;
		}

		[HttpGet]
		public List<Elsavel.Data.PodCast> GetRelated(int id, int start = 0, int take = 0)
		{
			try
			{
				List<PodCast> returnValue = new List<PodCast>();

				returnValue = new PodcastService().GetRelatedContent(PodCast.Category, id);

				// A null or empty result is raised as an exception, so the caller receives the
				// single FAILED placeholder, as with any other error.
				if (returnValue == null || returnValue.Count == 0)
				{
					throw new Exception("No related podcasts were returned.");
				}

				return returnValue;
			}
			catch (Exception ex)
			{
				PodCast errorreturnValue = new PodCast();
				List<PodCast> errorReturnValue = new List<PodCast>();

				errorreturnValue.cms_name = "FAILED";
				errorreturnValue.cms_description = "Exception: " + ex.Message;
				errorReturnValue.Add(errorreturnValue);
				return errorReturnValue;
			}
		}
	}
}
