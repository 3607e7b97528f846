/*
 * Describes one photo record: its identity and text fields, and the URL of each image variant with
 * that variant's size and position numbers. It also holds nested constants for the slots and the
 * relation type used when photos are linked. The class has no methods.
 */
using System;

namespace Elsavel.Data
{
    /// <summary>
    /// A photo in the content table (category 200) with its image variants; filled by DataTableExtensionsPhoto.
    /// </summary>
    public class Photo
    {
        /// <summary>
        /// A static getter that always yields 200 and can be read without an instance.
        /// </summary>
        public static int Category { get { return 200; } }
        /// <summary>Slots of a listing page's photos: its hero in 2, as an article's hero (ObjectSubType.Article), the others in 3, as a gallery's.</summary>
        public enum SubCategories { HeroImage = 2, Image = 3 }
        /// <summary>Sub content type of the relation between an article and its photo (2).</summary>
        public static class ObjectSubType { public const int Article = 2; }
        /// <summary>
        /// An enum member needs a compile-time constant, which is why it can point at
        /// ObjectSubType.Article. Making Article static readonly would stop this line compiling,
        /// and changing Article's value changes DynamicFields.article with it.
        /// </summary>
        public enum DynamicFields { article = ObjectSubType.Article }
        public int id { get; set; }
        public int website { get; set; }
        public string cms_name { get; set; }
        public string cms_description { get; set; }
        public string keywords { get; set; }
        public string display_name_headline { get; set; }
        public string sub_title { get; set; }
        public string meta_page_title { get; set; }
        public string meta_description { get; set; }
        public string filename { get; set; }
        public string link_headline { get; set; }
        public string teaser { get; set; }
        public string photo_credit { get; set; }
        public string story { get; set; }
        public string orginal_image_url { get; set; }
        /// <summary>
        /// Widths and heights are ints for the original, hero, large thumbnail and in-page crop
        /// variants. inline_image_width and inline_image_height are strings, though, so arithmetic
        /// across variants must parse those two first.
        /// </summary>
        public int orginal_image_url_width { get; set; }
        public int orginal_image_url_height { get; set; }
        public string hero_image_url { get; set; }
        public int hero_image_url_width { get; set; }
        public int hero_image_url_height { get; set; }
        public int hero_image_url_x { get; set; }
        public int hero_image_url_y { get; set; }
        public string large_thumbnail_image_url { get; set; }
        public int large_thumbnail_image_url_width { get; set; }
        public int large_thumbnail_image_url_height { get; set; }
        public int large_thumbnail_image_url_x { get; set; }
        public int large_thumbnail_image_url_y { get; set; }
        public string in_page_crop_url { get; set; }
        public int in_page_crop_url_width { get; set; }
        public int in_page_crop_url_height { get; set; }
        public int in_page_crop_url_x { get; set; }
        public int in_page_crop_url_y { get; set; }
        public string inline_image_url { get; set; }
        public string inline_image_width { get; set; }
        public string inline_image_height { get; set; }
        public string hero_image_overlay_class { get; set; }
        /// <summary>
        /// The hero and large thumbnail variants each carry a double modifier and four
        /// _cropper_value ints next to their plain width, height, x and y. The class stores the two
        /// sets side by side and derives neither from the other.
        /// </summary>
        public double hero_image_url_modifier { get; set; }
        public int hero_image_url_width_cropper_value { get; set; }
        public int hero_image_url_height_cropper_value { get; set; }
        public int hero_image_url_x_cropper_value { get; set; }
        public int hero_image_url_y_cropper_value { get; set; }
        public double large_thumbnail_image_url_modifier { get; set; }
        public int large_thumbnail_image_url_width_cropper_value { get; set; }
        public int large_thumbnail_image_url_height_cropper_value { get; set; }
        public int large_thumbnail_image_url_x_cropper_value { get; set; }
        public int large_thumbnail_image_url_y_cropper_value { get; set; }
        public string promo_image_url { get; set; }
        public int add_overlay { get; set; }
        public int exclude_from_galleries { get; set; }
        public string small_thumbnail_image_url { get; set; }
        public string unused_image_url { get; set; }
        public int orig_id { get; set; }
        public int is_active { get; set; }
        public DateTime startpublishdate { get; set; }
        public DateTime endpublishdate { get; set; }
        public string created_by { get; set; }
        public DateTime createdate { get; set; }
        public DateTime modifydate { get; set; }
    }
}
