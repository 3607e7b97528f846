/*
 * Turns gallery shortcodes in a story into slider HTML and places in-article ad HTML, working only
 * on strings and database lookups. ReplaceImoSlideShowShortcode finds the shortcodes, looks up the
 * gallery rows and calls GenerateGalleryHTMLInline to build the slider. The slider starts with a
 * "<!-- Gallery: id -->" marker. InsertInArticleAdTags searches for that marker and will not place
 * an ad past it, so this guard only has effect on HTML that has already been through the gallery
 * methods. Each method creates its own Database and keeps no shared state between calls.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Elsavel;
using Elsavel.Data;

namespace SyroVia
{
    public partial class Editorial_Preview : BasePage
    {
        /// <summary>
        /// Returns story_html with adHtml placed once. If shortcode occurs past index 0, its first
        /// occurrence is replaced by the ad. Otherwise the ad goes right after the position
        /// IndexOfOccurence reports for replacetext and replaceindex. When a gallery marker sits
        /// past index 1, that position must also come before the marker. If nothing qualifies, the
        /// input comes back unchanged.
        /// </summary>
        public static string InsertInArticleAdTags(string adHtml, string replacetext, string shortcode, int replaceindex, String story_html)
        {
            string out_html = story_html; //Start with the HTML so we have an out

            var replacelength = replacetext.Length;
            int insertAdsAt = 0;

            // startIndex is -1 when there is no gallery marker. A marker at exactly index 1
            // matches neither of the later branches, so the story is returned as it is.
            var startIndex = story_html.IndexOf("<!-- Gallery:"); //skip gallery

            bool foundParaCount = true;

            int positionInsertAdsAt = 0;

            // IndexOf gives 0 for a shortcode at the very start, and the > 0 test excludes it, so
            // such a shortcode is treated as absent.
            if (story_html.IndexOf(shortcode) > 0)
            {
                replacetext = shortcode;
                replacelength = replacetext.Length;
                positionInsertAdsAt = story_html.IndexOf(shortcode);   

                if (positionInsertAdsAt > 0)
                {
                    string firstpart = story_html.Substring(0, positionInsertAdsAt);
                    // Skipping replacelength characters drops the shortcode itself. For example,
                    // shortcode "[ad]" at index 10 keeps characters 0-9, then the ad, then
                    // everything from index 14.
                    string lastpart = story_html.Substring(positionInsertAdsAt + replacelength);
                    out_html = firstpart + adHtml + lastpart;
                }
            }

            else if (positionInsertAdsAt <= 0 && startIndex < 1)
            {
                // No gallery marker here, so any position above 0 that IndexOfOccurence returns is
                // used.
                positionInsertAdsAt = IndexOfOccurence(story_html, replacetext, replaceindex);

                if (positionInsertAdsAt > 0 )
                {
                    // Here firstpart includes the matched text, so the ad follows it rather than
                    // replacing it. With replacetext "</p>" found at 20, firstpart is characters
                    // 0-23 and the ad starts at 24.
                    string firstpart = story_html.Substring(0, positionInsertAdsAt + replacelength);
                    string lastpart = story_html.Substring(positionInsertAdsAt + replacelength);
                    out_html = firstpart + adHtml + lastpart;
                }
            }

            else if (positionInsertAdsAt <= 0 && startIndex > 1)
            {
                positionInsertAdsAt = IndexOfOccurence(story_html, replacetext, replaceindex);

                // A position at or after the gallery marker leaves the story unchanged, which
                // keeps the ad out of the slider markup.
                if (positionInsertAdsAt > 0 && startIndex > positionInsertAdsAt)
                {
                    string firstpart = story_html.Substring(0, positionInsertAdsAt + replacelength);
                    string lastpart = story_html.Substring(positionInsertAdsAt + replacelength);

                    // The HTML comment writes replaceindex and the chosen position into the output
                    // next to the ad.
                    out_html = firstpart + adHtml + "<!-- replaceindex: " + replaceindex + " insertAdsAt: " + positionInsertAdsAt + "-->" + lastpart;
                }
            }

            return out_html;
        }
        /// <summary>
        /// Builds a slider div from the gallery's related photos, or returns a placeholder comment
        /// when _gallery is null. Each photo becomes one slide: a lazily loaded image from
        /// data-src, then the cleaned story text. The slide gets an h4 heading only when
        /// link_headline is non-empty.
        /// </summary>
        public static string GenerateGalleryHTMLInline(Gallery _gallery)
        {
            //HELPERS
            var db = new Database();
            string gallery_placeholder = "<!-- no gallery related -->";

            if (_gallery != null)
            {
                gallery_placeholder = "<h4>{0}</h4>".Plug(_gallery.link_headline);
                // The output starts with the Gallery marker that InsertInArticleAdTags searches
                // for, followed by the slider container that the slides are appended to.
                gallery_placeholder = "<!-- Gallery: {0} --><div class='slick-slider caro in-read'>".Plug(_gallery.id.ToString());

                // now get the related
                var photos = db.GetRelated(Photo.Category, _gallery.id, -1).ToPhotos();

                foreach (var photo in photos)
                {
                    string decodedEditorValue = System.Text.RegularExpressions.Regex.Unescape(photo.story);

                    // Turns backslash-escaped quotes back into plain quotes before the text
                    // helpers clean the story for display.
                    var story_txt = photo.story.Replace("\\\"", "\"").ToNonSpecialCharacters();

                    story_txt = story_txt.StripCuteEditor();

                    if (!string.IsNullOrEmpty(photo.link_headline))
                    {
                        var link_txt = photo.link_headline;
                        story_txt = photo.story.Replace("\\\"", "\"")
                                                .ToNonSpecialCharacters();
                        story_txt = story_txt.StripCuteEditor();
                        gallery_placeholder += "<div><h4>{1}</h4><div><img class='lazy' data-src=\"{0}\" title=\"{1}\"></div><div>{2}</div></div>".Plug(photo.hero_image_url, photo.link_headline, story_txt);
                    }
                    else
                    {
                        // Without a headline the slide has no heading, though the title attribute
                        // still receives link_headline, which may be empty.
                        gallery_placeholder += "<div><div><img class='lazy' data-src=\"{0}\" title=\"{1}\"></div><div>{2}</div></div>".Plug(photo.hero_image_url, photo.link_headline, story_txt);
                    }
                }

                // Closes the slider container opened with the marker.
                gallery_placeholder += @"</div>";
            }

            return gallery_placeholder;
        }
        /// <summary>
        /// Builds the same slider as GenerateGalleryHTMLInline, except that every slide gets an h4
        /// from link_headline, even when the headline is empty.
        /// </summary>
        public static string GenerateGalleryHtml(Gallery _gallery)
        {
            //HELPERS
            var db = new Database();
            string gallery_placeholder = "<!-- no gallery related -->";

            if (_gallery != null)
            {
                gallery_placeholder = "<!-- Gallery: {0} --><div class='slick-slider caro in-read'>".Plug(_gallery.id.ToString());

                // now get the related
                var photos = db.GetRelated(Photo.Category, _gallery.id, -1).ToPhotos();

                foreach (var photo in photos)
                {
                    var story_txt = photo.story.Replace("\\\"", "\"").ToNonSpecialCharacters();
                    story_txt = story_txt.StripCuteEditor();
                    gallery_placeholder += "<div><h4>{1}</h4><div><img class='lazy' data-src=\"{0}\" title=\"{1}\"></div><div>{2}</div></div>".Plug(photo.hero_image_url, photo.link_headline, story_txt);
                }

                gallery_placeholder += @"</div>";
            }

            return gallery_placeholder;
        }
        /// <summary>
        /// Returns the story with gallery shortcodes replaced by slider HTML, or by a "&lt;!-- FULL
        /// PAGE GALLERY --&gt;" marker when isGalleryFullpage is set. Website 325957 also reads a
        /// tag slug and handles [gallery ids=...] shortcodes, while other websites use only the
        /// gallery id. When a lookup fails, a placeholder comment such as "not found 3" takes the
        /// shortcode's place in the output.
        /// </summary>
        public static string ReplaceImoSlideShowShortcode(string story, int articleID, int websiteID, bool isGalleryFullpage)
        {
            // HELPERS
            var db = new Database();
            int galleryID = 0;
            string slug = "";
            string final = "";
            // AVAILABLE gallery SHORTCODES:
            //gallery ids = "157867,155359,157990"
            //[imo-slideshow size="640x480" gallery_id="63646"]

            string injectme = "<!-- imo-slideshow not found -->";
            // Group 2 is the gallery id, which must follow "gallery=" with no space. Groups 1 and
            // 3 hold the other attributes inside the brackets.
            string match_shortcode = @"\[imo-slideshow([^\]]*)gallery=(\w+)([^\]]*)\]";
            var options = RegexOptions.Multiline;

            Regex rx = new Regex(match_shortcode, options);

            if(websiteID == 325957)
            {
                string match_shortcode_tag = @"\[imo-slideshow([^\]]*)gallery=(\w+)([^\]]*)tag=(\w+)([^\]]*)\]";
                var options_tag = RegexOptions.Multiline;

                Regex rs = new Regex(match_shortcode_tag, options_tag);

                // When several shortcodes match, each pass overwrites galleryID and slug, so the
                // last shortcode's values are the ones used.
                foreach (Match match in rx.Matches(story))
                    if (match.Success)
                    {
                        string s_galleryID = match.Groups[2].Value;
                        // rx has no tag group, so group 3 is the rest of the tag; when the
                        // shortcode carries a tag, rs supplies its value from group 4.
                        // Example: [imo-slideshow gallery=12 tag=fish] gives group 2 "12" and
                        // slug "fish".
                        string s_slug = match.Groups[3].Value.Trim();
                        Match tagMatch = rs.Match(match.Value);
                        if (tagMatch.Success)
                            s_slug = tagMatch.Groups[4].Value;
                        // Removes the "tag=" prefix that is left in group 3 when rs did not match.
                        slug = s_slug.ToString().Replace("tag=", "");
                        galleryID = s_galleryID.ToInt();
                    }
                    else
                        injectme = "<!-- imo-slideshow not found 2 -->";

                // The three fallbacks below retry with a space after "gallery=", after "tag=", or
                // after both. Each one requires a tag, and each runs only while neither an id nor
                // a slug has been found.
                if (galleryID == 0 && slug == "")
                {
                    string match_shortcode_tag3 = @"\[imo-slideshow([^\]]*)gallery= (\w+)([^\]]*)tag= (\w+)([^\]]*)\]";
                    var options_tag3 = RegexOptions.Multiline;

                    Regex rs1 = new Regex(match_shortcode_tag3, options_tag3);

                    foreach (Match match in rs1.Matches(story))
                        if (match.Success)
                        {
                            string s_galleryID = match.Groups[2].Value.Trim();
                            string s_slug = match.Groups[4].Value.Trim();
                            slug = s_slug.ToString().Replace("tag=", "");
                            galleryID = s_galleryID.ToInt();
                        }
                        else
                            injectme = "<!-- imo-slideshow not found 2 -->";
                }
                if (galleryID == 0 && slug == "")
                {
                    string match_shortcode_tag4 = @"\[imo-slideshow([^\]]*)gallery= (\w+)([^\]]*)tag=(\w+)([^\]]*)\]";
                    var options_tag4 = RegexOptions.Multiline;

                    Regex rs2 = new Regex(match_shortcode_tag4, options_tag4);

                    foreach (Match match in rs2.Matches(story))
                        if (match.Success)
                        {
                            string s_galleryID = match.Groups[2].Value.Trim();
                            string s_slug = match.Groups[4].Value.Trim();
                            slug = s_slug.ToString().Replace("tag=", "");
                            galleryID = s_galleryID.ToInt();
                        }
                        else
                            injectme = "<!-- imo-slideshow not found 2 -->";
                }
                if (galleryID == 0 && slug == "")
                {
                    string match_shortcode_tag5 = @"\[imo-slideshow([^\]]*)gallery=(\w+)([^\]]*)tag= (\w+)([^\]]*)\]";
                    var options_tag5 = RegexOptions.Multiline;

                    Regex rs3 = new Regex(match_shortcode_tag5, options_tag5);

                    foreach (Match match in rs3.Matches(story))
                        if (match.Success)
                        {
                            string s_galleryID = match.Groups[2].Value.Trim();
                            string s_slug = match.Groups[4].Value.Trim();
                            slug = s_slug.ToString().Replace("tag=", "");
                            galleryID = s_galleryID.ToInt();
                        }
                        else
                            injectme = "<!-- imo-slideshow not found 2 -->";
                }

                // Matches [gallery ... ids="..."] shortcodes. Group 1 is the comma-separated id
                // list, read lazily up to the first closing quote.
                string match_shortcode_gallery_ids = @"\[gallery.*?ids=""(.+?)"".*?\]";
                var options_gallery_ids = RegexOptions.Multiline;

                Regex rxgalleryids = new Regex(match_shortcode_gallery_ids, options_gallery_ids);
                string galleryids = "";

                int callCount = rxgalleryids.Matches(story).Count;
                int callCounter = 0;

                foreach (Match match in rxgalleryids.Matches(story))
                    if (match.Success)
                    {
                        string s_galleryids = match.Groups[1].Value;

                        galleryids = s_galleryids.ToStringOrNull();

                        if(galleryids != null && galleryids != "")
                        {
                            // Escaping the brackets lets the matched shortcode text serve as the
                            // Regex.Replace pattern. Unescaped, "[gallery ...]" would be read as a
                            // character class.
                            var newshortcode = match.ToString().Replace("[", @"\[").Replace("]", @"\]") ?? "";

                            // Each id is looked up on its own, so "1,2,3" gives three queries, and
                            // an id with no matching row adds no slides.
                            string[] idList = galleryids.Split(",");

                            if (idList.Length > 0)
                            {
                                string inject_photos = "<div class='slick-slider caro sync-images in-page-gallery'>";
                                string inject_content = "<div class='slick-slider caro sync-content in-page-gallery'>";
                                for (int i = 0; i < idList.Length; i++)
                                {
                                    // Looks up category 200 rows for this website whose orig_id
                                    // equals the id. The id is bound as a parameter, while
                                    // websiteID, an int, is plugged into the SQL text.
                                    var p = db.Query("select * from stories where category=200 and intdata2={0} and orig_id = (@photoID)".Plug(websiteID)).Parameter("@photoID", idList[i]).GetTable();
                                    // This is reset for each id, so injectme ends up as this
                                    // comment followed by the two sliders.
                                    injectme = "<!-- no gallery related.  Embedded shortcode -->";
                                    if (p != null && p.Rows.Count > 0)
                                    {
                                        foreach (DataRow row in p.Rows)
                                        {
                                            var gallery_txt = System.Text.RegularExpressions.Regex.Unescape(row["story"].ToString());
                                            // Besides unescaping quotes, removes center tags and
                                            // turns h2 into h3 in the row's story text before the
                                            // editor cleanup.
                                            var story_txt = row["story"].ToString().Replace("\\\"", "\"")
                                                                                    .ToNonSpecialCharacters()
                                                                                    .Replace("<center>", "")
                                                                                    .Replace("</center>", "")
                                                                                    .Replace("<h2>", "<h3>")
                                                                                    .Replace("</h2>", "</h3>");
                                            story_txt = story_txt.StripCuteEditor();

                                            if (!string.IsNullOrEmpty(story_txt))
                                            {
                                                // Every row adds exactly one slide to each of the
                                                // two sliders, which keeps image slide n in step
                                                // with content slide n.
                                                inject_photos += string.Format(
                                            @"<div>
                                        <img class='lazy' data-src='{0}' title='{1}' alt='{1}' />
                                    </div>
                                    ", row["PhotoUrl"].ToString(), row["headline"].ToString());

                                                inject_content += string.Format(
                                            @"<div>
                                        <!--<h3>{0}</h3>-->
                                        <p>{1}</p>
                                    </div>
                                    ", row["headline"].ToString(), story_txt);
                                            }
                                            else
                                            {
                                                inject_photos += string.Format(
                                            @"<div>
                                        <img class='lazy' data-src='{0}' title='{1}' alt='{1}' />
                                    </div>
                                    ", row["PhotoUrl"].ToString(), row["headline"].ToString());

                                                // With no story text, the headline becomes a visible
                                                // h3 instead of the commented-out heading used
                                                // above.
                                                inject_content += string.Format(
                                            @"<div>
                                        <h3>{0}</h3>
                                    </div>
                                    ", row["headline"].ToString());
                                            }
                                        }
                                    }
                                }

                                inject_photos += "</div>";
                                inject_content += "</div>";
                                injectme += "" + inject_photos + inject_content;

                                // Later [gallery] shortcodes are replaced in the result of the
                                // earlier ones, so all replacements accumulate in final.
                                string story_final = final.Length > 0 ? final : story;

                                if (!isGalleryFullpage)
                                {
                                    final = Regex.Replace(story_final, newshortcode, injectme, RegexOptions.IgnoreCase);
                                }
                                else
                                {
                                    //we are doing a full page gallery and triple removing the stupid line break that is leftover
                                    injectme = "<!-- FULL PAGE GALLERY -->";
                                    final = Regex.Replace(story_final, newshortcode, injectme, RegexOptions.IgnoreCase);
                                    // Removes the paragraph tags around the marker when the
                                    // shortcode stood alone in a paragraph.
                                    final = final.Replace("<p><!-- FULL PAGE GALLERY --></p>", "<!-- FULL PAGE GALLERY -->");
                                    final = final.StripCuteEditor();
                                }
                            }
                        }
                    }
                    else
                        injectme = "<!-- imo-slideshow not found 2 -->";

                // Once any [gallery ids] shortcode has been replaced, the method returns here, and
                // imo-slideshow shortcodes in the same story are left as they are.
                if (final.Length > 0)
                    return final;
            }
            else
            {
                // Other websites need only the gallery id, and as above the last match wins.
                foreach (Match match in rx.Matches(story))
                    if (match.Success)
                    {
                        string s_galleryID = match.Groups[2].Value;
                        galleryID = s_galleryID.ToInt();
                    }
                    else
                        injectme = "<!-- imo-slideshow not found 2 -->";
            }

            // This variant, with a space after "gallery=", runs for every website when no id has
            // been found, and it needs no tag.
            if (galleryID == 0)
            {
                //handle 2nd shortcode variation
                string match_shortcode2 = @"\[imo-slideshow([^\]]*)gallery= (\w+)([^\]]*)\]";
                var options2 = RegexOptions.Multiline;

                Regex rx2 = new Regex(match_shortcode2, options2);
                foreach (Match match in rx2.Matches(story))
                    if (match.Success)
                    {
                        string s_galleryID = match.Groups[2].Value;
                        galleryID = s_galleryID.ToInt();
                    }
                    else
                        injectme = "<!-- imo-slideshow not found 2 -->";
            }

            if (galleryID > 0)
            {
                // we found a matching IMO shortcode... do what we gotta do!
                Gallery gallery = new Gallery();

                if (websiteID == 325957)
                {
                    // Finds the category 134 gallery by its keywords. With galleryID 12 and slug
                    // "fish" the pattern is "%WPGalleryID=12 slug=fish", which has no trailing
                    // wildcard, so the keywords must end with that text.
                    gallery = db.Query(@"select * from stories
                    Where category=134
                    and keywords like @keywordPattern
                    and intdata2 = {0}".Plug(websiteID)).Parameter("@oldGalleryID", galleryID).Parameter("@keywordPattern", "%WPGalleryID=" + galleryID + " slug=" + slug).GetTable().ToGallery();

                    injectme = "<!-- no gallery related -->";
                    if (gallery != null)
                    {
                        injectme = GenerateGalleryHTMLInline(gallery);
                    }
                }
                else
                {
                    // For other websites the gallery row is found by matching orig_id against the
                    // shortcode's id.
                    gallery = db.Query(@"select * from stories
                    Where category=134
                    and orig_id= @oldGalleryID 
                    and intdata2 = {0}".Plug(websiteID)).Parameter("@oldGalleryID", galleryID).GetTable().ToGallery();

                    injectme = "<!-- no gallery related -->";
                if (gallery != null)
                    {
                    injectme = GenerateGalleryHTMLInline(gallery);
                    }
                }
            }
            else
                injectme = "<!-- imo-slideshow not found 3 -->";

            // Every opening or closing imo-slideshow tag is replaced with the same injectme text.
            // A story with no such tag comes back unchanged.
            if (!isGalleryFullpage)
            {
                final = Regex.Replace(story, @"(\[/?imo-slideshow(.*?)/?\])", injectme, RegexOptions.IgnoreCase);
            }
            else
            {
                //we are doing a full page gallery and triple removing the stupid line break that is leftover
                injectme = "<!-- FULL PAGE GALLERY -->";
                final = Regex.Replace(story, @"(\[/?imo-slideshow(.*?)/?\])", injectme, RegexOptions.IgnoreCase);
                final = final.Replace("<p><!-- FULL PAGE GALLERY --></p>", "<!-- FULL PAGE GALLERY -->");
                // In the full-page case the editor cleanup runs over the whole story, not just the
                // replaced part.
                final = final.StripCuteEditor();
            }

            return final;
        }
    }
}
