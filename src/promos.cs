/*
 * Holds one page of promo listings for XML serialization: paging counts, a status and message, and
 * the promo items. Each promo has headline, title and description text, image URLs, link data,
 * style, HTML and an integer is_this_a_show field.
 */
using System.Collections.Generic;

public class promos
{
    public int page { get; set; }
    public int pages { get; set; }
    public int perpage { get; set; }
    public int total { get; set; }
    public string stat { get; set; }
    /// <summary>
    /// With XmlElement, each promo is read and written as a sibling &lt;promo&gt; element rather
    /// than nested inside a collection element.
    /// </summary>
    [System.Xml.Serialization.XmlElement]
    public List<promo> promo { get; set; }
    public string STATUSMESSAGE { get; set; }
}

public class promo
{
    public int id { get; set; }
    public string display_name_headline { get; set; }
    public string page_title { get; set; }
    public string description { get; set; }
    public string image_url { get; set; }
    public string background_image_url { get; set; }
    public string logo_image_url { get; set; }
    public string link_text { get; set; }
    public string style { get; set; }
    public string html { get; set; }
    public int is_this_a_show { get; set; }
    public string url_link_to_item { get; set; }
}
