/*
 * Carries the values that a page's meta tags, social preview and structured data are built from,
 * almost all as strings, with bool switches for noindex, structured data, image preview, date and
 * video markup. It has no logic of its own.
 */
using System;

namespace Elsavel.Data
{
    public class MetaTags
    {
        public string Description { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Dates are held as preformatted strings, so whoever fills them decides the format.
        /// </summary>
        public string StartPublishDate { get; set; }
        public string ModifyDate { get; set; }
        public string PhotoURL { get; set; }
        public string URL { get; set; }
        public string CanonicalURL { get; set; }
        public string Template { get; set; }
        public string SiteName { get; set; }
        public string SiteLogo { get; set; }
        public string BaseURL { get; set; }
        public string Keywords { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public string Type { get; set; }
        public string ContentType { get; set; }
        public string Sponsored { get; set; }
        public string FacebookAppID { get; set; }
        /// <summary>
        /// The bool switches default to false, so each one is off unless set.
        /// </summary>
        public bool DisplayNoIndex { get; set; }
        public string Teaser { get; set; }
        public string Author { get; set; }
        public bool DisplayStrucuredData { get; set; }
        public bool DisplayMaxImagePreview { get; set; }
        public string Genre { get; set; }
        public string SubGenre { get; set; }
        public string SubGenreTopic { get; set; }
        public bool ShowDate { get; set; }
        public bool DisplayVideoStrucuredData { get; set; }
        public string VideoName { get; set; }
        public string VideoDescription { get; set; }
        public string VideoThumbnailURL { get; set; }
        public string VideoCreateDate { get; set; }
        public string VideoDuration { get; set; }
        public string VideoContentUrl { get; set; }
        public string ContentIsPremium { get; set; }
        public string BenefitsPageID { get; set; }
        public string ClosedCaptionURL { get; set; }
        /// <summary>
        /// A public field rather than a property, and every new instance starts with "website";
        /// reflection that lists only properties, such as GetProperties, does not return it.
        /// </summary>
        public string OGType = "website";
        public string ampLinkURL { get; set; }
    }
}
