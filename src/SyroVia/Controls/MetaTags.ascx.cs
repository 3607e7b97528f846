/*
 * Prepares the values the meta-tag markup prints: a cleaned and length-limited title, description
 * and teaser, an AMP link tag, a noindex tag, an is-free flag, and the site name, image folder and
 * logo path. It works on the MetaTags object held in MetaTagsToPrint and falls back to
 * BasePage.metaTags. Site data comes from BasePage.website. The response is marked publicly
 * cacheable for 4800 seconds, and errors are logged and rethrown.
 */
using System;
using System.Text;
using System.Web;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls
{
    public class _MetaTags:BaseUserControl
    {
        #region Properties

        /// <summary>
        /// Starts as a new instance, so the page's metaTags are used only when a caller has set
        /// this field to null before load.
        /// </summary>
        public MetaTags MetaTagsToPrint = new MetaTags();

        public string websiteName;
        public string PageTitle;
        public string PageDescription;
        public string PageTeaser;
        public string websiteImgFolder;
        public string websiteLogoJPGPath;

        public bool DisplayStructuredData;
        public string noindexMetaTag;
        /// <summary>
        /// The string "True", unless ContentIsPremium reads "true" in any letter case, in which
        /// case "False"; a null ContentIsPremium counts as free.
        /// </summary>
        public string isFree;
        public BasePage thisPage;

        public bool DisplayNoIndex { get; set; } 
        public string ampLinkUrl { get; set; } 

        #endregion

        #region Events

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                thisPage = BasePage;
                Response.Cache.SetExpires(DateTime.Now.AddSeconds(4800));
                Response.Cache.SetCacheability(HttpCacheability.Public);
                Response.Cache.SetValidUntilExpires(true);

                if (MetaTagsToPrint == null)
                {
                    MetaTagsToPrint = BasePage.metaTags;
                }
                // With no tags at all, the load stops here and every printed field stays unset.
                if (MetaTagsToPrint == null) return;


                isFree = "True";
                if (MetaTagsToPrint.ContentIsPremium != null && MetaTagsToPrint.ContentIsPremium.ToLowerInvariant() == "true")
                {
                    isFree = "False";
                }

                if (MetaTagsToPrint.ampLinkURL != null && MetaTagsToPrint.ampLinkURL != "")
                {
                    // Builds a complete amphtml <link> tag, or an empty string when the AMP URL is
                    // null or empty.
                    ampLinkUrl = "<link rel=\"amphtml\" href=\"{0}\" />".Plug(MetaTagsToPrint.ampLinkURL);
                }
                else
                {
                    ampLinkUrl = "";
                }

                websiteName = BasePage.website.display_name_headline;
                websiteImgFolder = BasePage.website.img_filepath;
                websiteLogoJPGPath = "https://" + BasePage.website.url + "/" + websiteImgFolder + "/logo.jpg";
                MetaTagsToPrint.FacebookAppID = BasePage.website.FacebookAppID;

                if (MetaTagsToPrint != null)
                {
                    if (MetaTagsToPrint.PhotoURL != null)
                    {
                        MetaTagsToPrint.PhotoURL = MetaTagsToPrint.PhotoURL.Replace("https:", "");
                    }
                    if (MetaTagsToPrint.CanonicalURL != null) 
                    {
                        MetaTagsToPrint.CanonicalURL = MetaTagsToPrint.CanonicalURL;
                    }
                    if (MetaTagsToPrint.URL != null)
                    {
                        MetaTagsToPrint.URL = MetaTagsToPrint.URL;
                    }
                }

                var contentLength = 0;

                if (MetaTagsToPrint.Title != null)
                {
                    // The title is cleaned by ToNonSpecialCharacters, trimmed and cut to its first
                    // 60 characters: a 75-character title keeps 60 and a 40-character one keeps
                    // all 40. Both branches below give the same result.
                    contentLength = MetaTagsToPrint.Title.ToNonSpecialCharacters().Trim().Length;

                    if (MetaTagsToPrint.Title.Trim() != websiteName.Trim())
                    {
                        contentLength = MetaTagsToPrint.Title.ToNonSpecialCharacters().Trim().Length;
                        PageTitle = MetaTagsToPrint.Title.ToNonSpecialCharacters().Trim().Substring(0, contentLength > 60 ? 60 : contentLength);
                    }
                    else
                    {
                        PageTitle = MetaTagsToPrint.Title.ToNonSpecialCharacters().Trim().Substring(0, contentLength > 60 ? 60 : contentLength);
                    }

                    // html encode can cause error for the title meta tag
                    // so using the som replacement method for htmlencode

                    var PageTitleStringBuilder = new StringBuilder();

                    // Drops carriage returns, line feeds, tabs and the two listed characters, and
                    // keeps everything else, spaces included.
                    foreach (char thisCharacter in PageTitle)
                    {
                        switch (thisCharacter)
                        {
                            case '\r': continue;
                            case '\n': continue;
                            case '\t': continue;
                            case ' ': PageTitleStringBuilder.Append(thisCharacter); continue;
                            case 'Â': continue;
                            case 'â': continue;

                            default:
                                PageTitleStringBuilder.Append(thisCharacter);
                                break;
                        }
                    }

                    PageTitle = PageTitleStringBuilder.ToString().Replace("&nbsp;", "").Trim();
                    // Encoding runs after the 60-character cut, so the printed title can be longer
                    // than 60: "A & B" becomes "A &amp; B".
                    PageTitle = HttpUtility.HtmlEncode(PageTitle).Replace("&#160;", "").Trim();

                }

                // Description and teaser are built only when SiteName is set, and the full cleanup
                // runs only when the title differs from the website name.
                if (MetaTagsToPrint.SiteName != null)
                {
                    contentLength = MetaTagsToPrint.Title.ToNonSpecialCharacters().Trim().Length;

                    if (MetaTagsToPrint.Title.Trim() != websiteName.Trim())
                    {
                        contentLength = MetaTagsToPrint.Description.ToNonSpecialCharacters().Trim().Length;
                        PageDescription = MetaTagsToPrint.Description.ToNonSpecialCharacters().Trim();

                        var PageDescriptionStringBuilder = new StringBuilder();

                        foreach (char thisCharacter in PageDescription)
                        {
                            switch (thisCharacter)
                            {
                                case '\r': continue;
                                case '\n': continue;
                                case '\t': continue;
                                case ' ': PageDescriptionStringBuilder.Append(thisCharacter); continue;
                                case 'Â': continue;
                                case 'â': continue;
                                default:
                                    PageDescriptionStringBuilder.Append(thisCharacter);
                                    break;
                            }
                        }

                        PageDescription = PageDescriptionStringBuilder.ToString().Replace("&nbsp;", "").Trim();
                        // html encode can cause error for the title meta tag
                        // so using the som replacement method for htmlencode
                        PageDescription = HttpUtility.HtmlEncode(PageDescription).Replace("&#160;", "");


                        // The 300 limit is checked against the cleaned length measured before
                        // encoding, and then applied to the encoded string.
                        if (contentLength > 300)
                        {
                            PageDescription = PageDescription.ToNonSpecialCharacters().Substring(0, 300);
                        }

                        // contentLength now holds the cleaned teaser length, which the
                        // 300-character check below uses.
                        contentLength = MetaTagsToPrint.Teaser.ToNonSpecialCharacters().Trim().Length;
                        PageTeaser = MetaTagsToPrint.Teaser != null ? MetaTagsToPrint.Teaser : "";

                        // html encode can cause error for the title meta tag
                        // so using the som replacement method for htmlencode
                        var PageTeaserStringBuilder = new StringBuilder();

                        foreach (char thisCharacter in PageTeaser)
                        {
                            switch (thisCharacter)
                            {
                                case '\r': continue;
                                case '\n': continue;
                                case '\t': continue;
                                case ' ': PageTeaserStringBuilder.Append(thisCharacter); continue;
                                case 'Â': continue;
                                case 'â': continue;

                                default:
                                    PageTeaserStringBuilder.Append(thisCharacter);
                                    break;
                            }
                        }

                        PageTeaser = HttpUtility.HtmlEncode(PageTeaser);
                        // This result is built from the builder and replaces the encoded value
                        // from the line above. Only the double quote is escaped, as &#34;.
                        PageTeaser = PageTeaserStringBuilder.ToString().Replace("&nbsp;", "").Replace("&#160;", "").Replace("\"", "&#34;").Trim();
                        // After the quote escaping, the teaser is cleaned again and trimmed.
                        PageTeaser = PageTeaser.ToNonSpecialCharacters().Trim();

                        if (contentLength > 300)
                        {
                            PageTeaser = PageTeaser.ToNonSpecialCharacters().Substring(0, 300);
                        }

                    }
                    else
                    {
                        // html encode can cause error for the title meta tag
                        // so using the som replacement method for htmlencode
                        PageDescription = HttpUtility.HtmlEncode(PageDescription);

                        // When the title equals the site name, this is the value kept: the
                        // description cleaned and trimmed, without the character filter or
                        // encoding.
                        PageDescription = MetaTagsToPrint.Description.ToNonSpecialCharacters().Trim();
                        if (contentLength > 300)
                        {
                            PageDescription = PageDescription.ToNonSpecialCharacters().Substring(0, 300);
                        }
                    }
                }

                if (!MetaTagsToPrint.DisplayStrucuredData) {
                    MetaTagsToPrint.DisplayStrucuredData = false;
                }

                if (MetaTagsToPrint.DisplayNoIndex)
                {
                    // Set only when DisplayNoIndex is true; otherwise noindexMetaTag stays null.
                    noindexMetaTag = "<meta name=\"robots\" content=\"noindex\" />";
                }

            }
            catch (Exception ex)
            {
                // Logged and rethrown, so a failure here fails the page.
                log.Exception(ex, ex.Message);
                throw ex;
            }
        }

        #endregion
    }
}
