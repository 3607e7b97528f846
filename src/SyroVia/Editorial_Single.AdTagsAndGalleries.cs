/*
 * Builds the HTML a story page shows for embedded galleries and in-article ads.
 * ReplaceImoSlideShowShortcode finds slideshow and gallery shortcodes in a story body, queries the
 * matching gallery or photo rows, and swaps the shortcodes for slider markup, using
 * GenerateGalleryHTMLInline for slideshow galleries. That inline markup begins with a "<!--
 * Gallery: id -->" comment, which InsertInArticleAdTags looks for so that ads are not placed after
 * a gallery. Every method is static and works on whole HTML strings, and the three gallery methods
 * each create their own Database instance.
 */
using System.Text.RegularExpressions;
using System.Data;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
public partial class Editorial_Single : BasePage
{
    /// <summary>
    /// Places adHtml in story_html by one of three rules, tried in order. First, a shortcode found
    /// past index 0 is replaced by the ad. Second, if there is no gallery marker, the ad goes right
    /// after the replaceindex-th occurrence of replacetext. Third, if there is a gallery marker,
    /// the ad goes there only when that occurrence comes before the gallery. If no rule applies,
    /// the input is returned unchanged.
    /// </summary>
    public static string InsertInArticleAdTags(string adHtml, string replacetext, string shortcode, int replaceindex, string story_html)
    {

        // The result starts as the unchanged story, so every branch that finds nothing falls
        // through to returning the input as is.
        string regex_shortcode = story_html;
        int replacelen = replacetext.Length;
        // This is -1 when no gallery marker is present. GenerateGalleryHTMLInline and
        // GenerateGalleryHtml both emit this marker at the start of their markup.
        int galleryStart = story_html.IndexOf("<!-- Gallery:");
        int v = 0;

        // A shortcode at index 0 is treated as not found, because the test is "> 0" rather than
        // ">= 0".
        if(story_html.IndexOf(shortcode) > 0) //  shortcode found
        {
            replacetext = shortcode;
            replacelen = replacetext.Length;

            v = story_html.IndexOf(shortcode);
            if (v > 0)
            {
                // The shortcode itself is dropped. For example, with "ab[ad]cd" and shortcode
                // "[ad]", v is 2, head is "ab" and tail is "cd", giving "ab" + adHtml + "cd".
                string head = story_html.Substring(0, v);
                string tail = story_html.Substring(v + replacelen);
                regex_shortcode = head + adHtml + tail;

            }
        }

        // This branch is reached only when the shortcode step set no position, because a
        // successful shortcode replacement leaves v greater than 0.
        if (v <= 0 && galleryStart < 1)
        {
            v = IndexOfOccurence(story_html, replacetext, replaceindex);
            if (v > 0)
            {
                // The head includes replacetext, so the ad follows the match rather than replacing
                // it. For example, with replacetext "</p>" found at 10, the cut falls at 14, just
                // after the tag.
                string head = story_html.Substring(0, v + replacelen);

                string tail = story_html.Substring(v + replacelen);
                regex_shortcode = head + adHtml + tail;
            }

        }
        else if (v <= 0 && galleryStart > 1)
        {
            v = IndexOfOccurence(story_html, replacetext, replaceindex);
            // An ad is inserted only when the chosen occurrence lies before the gallery marker.
            // Occurrences inside or after the gallery leave the story untouched.
            if (v > 0 && galleryStart > v)
            {
                string head = story_html.Substring(0, v + replacelen);
                string tail = story_html.Substring(v + replacelen);
                // An HTML comment recording replaceindex and the insert position is written right
                // after the ad.
                regex_shortcode = head + adHtml + "<!-- replaceindex: " + replaceindex.ToString() + " insertAdsAt: " + v.ToString() + "-->" + tail;
            }
        }
        return regex_shortcode;
    }
    /// <summary>
    /// Returns a single slider with one slide per photo related to the gallery. When the gallery is
    /// null, it returns a "no gallery related" comment instead.
    /// </summary>
    public static string GenerateGalleryHTMLInline(Gallery _gallery)
    {
        Database db = new Database(null, null);
        string GalleryContentInline = "<!-- no gallery related -->";

        if (_gallery != null)
        {

            // The leading comment carries the gallery id and is the marker that
            // InsertInArticleAdTags searches for.
            GalleryContentInline = "<!-- Gallery: {0} --><div class='slick-slider caro in-read'>".Plug(_gallery.id.ToString());

            // The -1 argument is passed as it stands to GetRelated.
            var photos = db.GetRelated(Photo.Category, _gallery.id, -1).ToPhotos();

            foreach (Photo photo in photos)
            {
                string unescapedStory = Regex.Unescape(photo.story);
                if (!string.IsNullOrEmpty(photo.link_headline))
                {
                    // Backslash-escaped quotes are turned back into plain quotes before the two
                    // cleanup extensions run.
                    string s = photo.story;
                    s = s.Replace("\\\"", "\"");
                    s = s.ToNonSpecialCharacters();
                    s = s.StripCuteEditor();

                    // A photo with a headline gets an h4 caption above its image. Photos without
                    // one skip the heading but still pass link_headline as the title attribute.
                    GalleryContentInline = GalleryContentInline +
                    "<div><h4>{1}</h4><div><img class='lazy' data-src=\"{0}\" title=\"{1}\"></div><div>{2}</div></div>".Plug(photo.hero_image_url, photo.link_headline, s);
                }
                else
                {
                    string s = photo.story;
                    s = s.Replace("\\\"", "\"");
                    s = s.ToNonSpecialCharacters();
                    s = s.StripCuteEditor();
                    GalleryContentInline = GalleryContentInline +
                        "<div><div><img class='lazy' data-src=\"{0}\" title=\"{1}\"></div><div>{2}</div></div>".Plug(photo.hero_image_url, photo.link_headline, s);
                }

            }
            GalleryContentInline = GalleryContentInline + "</div>";
        }
        return GalleryContentInline;
    }
    /// <summary>
    /// Works like GenerateGalleryHTMLInline, except that every slide gets an h4 heading, even when
    /// the photo has no headline.
    /// </summary>
    public static string GenerateGalleryHtml(Gallery _gallery)
    {

        Database db = new Database(null, null);
        string GalleryContent = "<!-- no gallery related -->";

        if (_gallery != null)
        {
            GalleryContent = "<!-- Gallery: {0} --><div class='slick-slider caro in-read'>".Plug(_gallery.id.ToString());

            var photos = db.GetRelated(Photo.Category, _gallery.id, -1).ToPhotos();

            foreach (Photo photo in photos)
            {                
                string s = photo.story;
                s = s.Replace("\\\"", "\"");
                s = s.ToNonSpecialCharacters();
                s = s.StripCuteEditor();

                GalleryContent = GalleryContent +
                    "<div><h4>{1}</h4><div><img class='lazy' data-src=\"{0}\" title=\"{1}\"></div><div>{2}</div></div>".Plug(photo.hero_image_url, photo.link_headline, s);

            }
            GalleryContent = GalleryContent + "</div>";
        }
        return GalleryContent;
    }
    /// <summary>
    /// Rewrites imo-slideshow and gallery shortcodes in a story. Website 325957 also reads a tag
    /// from the slideshow shortcode and expands [gallery ids="..."] shortcodes into paired image
    /// and text sliders. When isGalleryFullpage is true, each shortcode becomes a "FULL PAGE
    /// GALLERY" placeholder comment instead of slider markup.
    /// </summary>
    public static string ReplaceImoSlideShowShortcode(string story, int articleID, int websiteID, bool isGalleryFullpage)
    {
        Database db = new Database(null, null);
        int _webgalleryID = 0;
        string tag = "";

        string s1 = "";

        string _childContent = "<!-- imo-slideshow not found -->";
        // Group 2 holds the gallery value. Group 3 holds whatever follows it inside the brackets,
        // and that is where the tag is read from.
        string regex = @"\[imo-slideshow([^\]]*)gallery=(\w+)([^\]]*)\]";//exact match   
        
        RegexOptions regexoptions = RegexOptions.Multiline;

        Regex r = new Regex(regex, regexoptions);

        if (websiteID == 325957)
        {
            // When there are several matches, the last one wins, so only one gallery id and tag
            // are kept however many shortcodes appear.
            foreach (Match m1 in r.Matches(story))
            {
                if (m1.Success)
                {
                    string g = m1.Groups[2].Value;
                    string tagValue = m1.Groups[3].Value.Trim();
                    // For example, "[imo-slideshow gallery=12 tag=news]" gives group 2 "12" and
                    // group 3 " tag=news", which becomes the tag "news".
                    tag = tagValue.ToString().Replace("tag=", "");
                    _webgalleryID = g.ToInt();
                }
                else
                {
                    _childContent = "<!-- imo-slideshow not found 2 -->";
                }
            }

            // This fallback accepts a space after "gallery=" and "tag=". For example, "gallery= 12
            // tag= news" yields 12 from group 2 and "news" from group 4.
            if (_webgalleryID == 0 && tag == "")
            {
                string regex2 = @"\[imo-slideshow([^\]]*)gallery= (\w+)([^\]]*)tag= (\w+)([^\]]*)\]";
                RegexOptions regexoptions2 = RegexOptions.Multiline;
                Regex r2 = new Regex(regex2, regexoptions2);
                foreach (Match m2 in r2.Matches(story))
                {
                    if (m2.Success)
                    {
                        string g = m2.Groups[2].Value.Trim();
                        string tagValue = m2.Groups[4].Value.Trim();
                        tag = tagValue.ToString().Replace("tag=", "");
                        _webgalleryID = g.ToInt();
                    }
                    else
                    {
                        _childContent = "<!-- imo-slideshow not found 2 -->";
                    }
                }
            }

            //check if there's an existing gallery shortcode (stories.orig_id)
            string regexShortCode = @"\[gallery.*?ids=""(.+?)"".*?\]";
            RegexOptions regexoptions4_2 = RegexOptions.Multiline;

            Regex r4_2 = new Regex(regexShortCode, regexoptions4_2);
            string gList = "";

            foreach (Match m4a in r4_2.Matches(story))
            {
                if (m4a.Success)
                {
                    string g = m4a.Groups[1].Value;
                    gList = g.ToStringOrNull();
                    if (gList != null && gList != "")
                    {
                        // The matched shortcode is turned into a regex pattern by escaping its
                        // square brackets, so it can be passed to Regex.Replace below.
                        string replacetext = m4a.ToString().Replace("[", @"\[").Replace("]", @"\]") ?? "";
                        var ids = gList.Split(",");
                        var IsIdsHasValue = ids.Length != 0;
                        if (IsIdsHasValue)
                        {
                            string childContent = "<div class='slick-slider caro sync-images in-page-gallery'>";
                            string contentContent = "<div class='slick-slider caro sync-content in-page-gallery'>";

                            // One query runs per id, and each id can add several rows. All the
                            // rows go into the same pair of sliders.
                            for (int j = 0; j < ids.Length; j++)
                            {
                                DataTable dt1 = db.Query("select * from stories where category=200 and intdata2={0} and orig_id = @origID".Plug(websiteID))
                                    .Parameter("@origID", ids[j])
                                    .GetTable();

                                // This comment is reset for each id. After the loop it is the
                                // prefix placed in front of the two sliders.
                                _childContent = "<!-- no gallery related.  Embedded shortcode -->";
                                if (dt1 != null && dt1.Rows.Count > 0)
                                {
                                    foreach (DataRow oFileRow in dt1.Rows)
                                    {
                                        string s2 = System.Text.RegularExpressions.Regex.Unescape(oFileRow["story"].ToString());
                                        string s_content = oFileRow["story"].ToString();

                                        s_content = s_content.Replace("\\\"", "\"");
                                        s_content = s_content.ToNonSpecialCharacters();
                                        // Center tags are removed and h2 headings are lowered to
                                        // h3 before the common cleanup runs.
                                        s_content = s_content.Replace("<center>", "").Replace("</center>", "").Replace("<h2>", "<h3>").Replace("</h2>", "</h3>");
                                        s_content = s_content.StripCuteEditor();

                                        // When the cleaned text is empty, the text slide shows the
                                        // headline as an h3. Otherwise the headline is commented
                                        // out and the text is shown.
                                        if (!string.IsNullOrEmpty(s_content))
                                        {
                                            childContent =
                                            childContent +
                                            @"<div>
                                        <img class='lazy' data-src='{0}' title='{1}' alt='{1}' />
                                    </div>
                                    ".Plug(oFileRow["PhotoUrl"].ToString(), oFileRow["headline"].ToString());

                                            contentContent =
                                            contentContent +
                                            @"<div>
                                        <!--<h3>{0}</h3>-->
                                        <p>{1}</p>
                                    </div>
                                    ".Plug(oFileRow["headline"].ToString(), s_content);

                                        }
                                        else
                                        {
                                            childContent =
                                               childContent +
                                               @"<div>
                                        <img class='lazy' data-src='{0}' title='{1}' alt='{1}' />
                                    </div>
                                    ".Plug(oFileRow["PhotoUrl"].ToString(), oFileRow["headline"].ToString());

                                            contentContent =
                                            contentContent +
                                            @"<div>
                                        <h3>{0}</h3>
                                    </div>
                                    ".Plug(oFileRow["headline"].ToString());
                                        }
                                    }
                                }

                            }
                            childContent = childContent + "</div>";
                            contentContent = contentContent + "</div>";

                            // The image slider comes first and the text slider second, matching
                            // their sync-images and sync-content classes.
                            _childContent = _childContent + childContent + contentContent;

                            // Each gallery shortcode is replaced in the output of the previous
                            // replacement, so several shortcodes add up in s1 instead of
                            // overwriting each other.
                            var _story = (s1.Length > 0) ? s1 : story;

                            if (!isGalleryFullpage)
                            {
                                s1 =
                                System.Text.RegularExpressions.Regex.Replace(
                                _story,
                                replacetext,
                                _childContent,
                                RegexOptions.IgnoreCase);
                            }
                            else
                            {
                                s1 =
                                System.Text.RegularExpressions.Regex.Replace(
                                _story,
                                replacetext,
                                "<!-- FULL PAGE GALLERY -->",
                                RegexOptions.IgnoreCase);

                                // The placeholder is lifted out of a wrapping paragraph so it
                                // stands on its own line.
                                s1 = s1.Replace("<p><!-- FULL PAGE GALLERY --></p>", "<!-- FULL PAGE GALLERY -->");

                                s1 = s1.StripCuteEditor();
                            }
                           
                        }

                    }
                    else
                    {
                        _childContent = "<!-- imo-slideshow not found 2 -->";
                    }
                }
            }

            // Once any gallery shortcode has been rewritten, this site returns here, and the
            // imo-slideshow handling below does not run.
            if(s1.Length > 0)
                return s1;

        }
        else
        {
            foreach (Match m in r.Matches(story))
            {
                if (m.Success)
                {
                    string g = m.Groups[2].Value;
                    _webgalleryID = g.ToInt();
                }
                else
                {
                    _childContent = "<!-- imo-slideshow not found 2 -->";
                }

            }
        }

        // This space-tolerant fallback runs for every site, including 325957 when its two earlier
        // attempts found no id.
        if (_webgalleryID == 0)
        {
            string regex2 = @"\[imo-slideshow([^\]]*)gallery= (\w+)([^\]]*)\]";
            RegexOptions regexoptions2 = RegexOptions.Multiline;

            Regex r2 = new Regex(regex2, regexoptions2);
            foreach (Match m in r2.Matches(story))
            {
                if (m.Success)
                {

                    string g = m.Groups[2].Value;
                    _webgalleryID = g.ToInt();
                }
                else
                {
                    _childContent = "<!-- imo-slideshow not found 2 -->";
                }

            }
        }

        if (_webgalleryID > 0)
        {
            Elsavel.Data.Gallery gallery = new Elsavel.Data.Gallery();

            if (websiteID == 325957)
            {
                // For this site, the gallery is found through a keywords pattern built from the id
                // and the tag. For example, id 12 and tag "news" give "%WPGalleryID=12 slug=news".
                gallery = db.Query(@"select * from stories
                    Where category=134
                    and keywords like @keywordPattern
                    and intdata2 = {0}".Plug(websiteID))
                           .Parameter("@oldGalleryID", _webgalleryID)
                           .Parameter("@keywordPattern", "%WPGalleryID={0} slug={1}".Plug(_webgalleryID, tag))
                           .GetTable().ToGallery();

                _childContent = "<!-- no gallery related -->";
                if (gallery != null)
                {
                    _childContent = GenerateGalleryHTMLInline(gallery);
                }
            }
            else
            {
                // For other sites, the gallery is matched by orig_id, limited to category 134 and
                // the website id.
                gallery = db.Query(@"select * from stories
                    Where category=134
                    and orig_id= @oldGalleryID 
                    and intdata2 = {0}".Plug(websiteID))
                           .Parameter("@oldGalleryID", _webgalleryID)
                           .GetTable().ToGallery();

                _childContent = "<!-- no gallery related -->";
                if (gallery != null)
                {
                    _childContent = GenerateGalleryHTMLInline(gallery);
                }
            }

        }
        else
        {
            _childContent = "<!-- imo-slideshow not found 3 -->";
        }

       
        // Every opening or closing imo-slideshow tag in the original story is replaced with the
        // same content, which was built from the single gallery id chosen above.
        if (!isGalleryFullpage)
        {
            s1 =
            System.Text.RegularExpressions.Regex.Replace(
            story,
            "(\\[/?imo-slideshow(.*?)/?\\])",
            _childContent,
            RegexOptions.IgnoreCase);
        }
        else
        {
            s1 =
             System.Text.RegularExpressions.Regex.Replace(
             story,
             "(\\[/?imo-slideshow(.*?)/?\\])",
             "<!-- FULL PAGE GALLERY -->",
             RegexOptions.IgnoreCase);

            s1 = s1.Replace("<p><!-- FULL PAGE GALLERY --></p>", "<!-- FULL PAGE GALLERY -->");

            s1 = s1.StripCuteEditor();
        }

        return s1;
    }
}
}
