/*
 * Shapes for the gallery import. XmlSerializer fills the repeated field elements, and the import
 * page copies them by position into the typed properties before inserting. The typed properties
 * are public too, so elements with their exact names would also be read into them.
 */
using System;
using System.Xml.Serialization;

namespace SyroVia._Generator
{
    public class WordpressGalleryXML
    {
        /// <summary>
        /// Each field child becomes one array entry in document order, and the page's position
        /// mapping depends on that order.
        /// </summary>
        [XmlElement("field")]
        public string[] field { get; set; }
        public int gid { get; set; }
        public string name { get; set; }
        public string slug { get; set; }
        public string path { get; set; }
        public string title { get; set; }
        public string galdesc { get; set; }
        public int pageid { get; set; }
        public int previewpic { get; set; }
        public int author { get; set; }
        public int extras_post_id { get; set; }
    }

    public class _field
    {
        public string fieldName { get; set; }
        public string value { get; set; }
    }

    public class WordpressGalleryXMLImage
    {
        [XmlElement("field")]
        public string[] field { get; set; }
        public int pid { get; set; }
        public int post_id { get; set; }
        public int galleryid { get; set; }
        public string image_slug { get; set; }
        public string filename { get; set; }
        public string description { get; set; }
        public string alttext { get; set; }
        public DateTime imagedate { get; set; }
        public int exclude { get; set; }
        public int sortorder { get; set; }
        public string meta_data { get; set; }
        public int extras_post_id { get; set; }
    }

}
