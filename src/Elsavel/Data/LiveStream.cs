/*
 * Holds one live stream record as PascalCase properties, filled by the unguarded LiveStream row
 * mapper. At type level it exposes a static Category value and a SubCategories enum, neither of
 * which the row mapper sets.
 */
using System;
using Newtonsoft.Json;

namespace Elsavel.Data
{
    public class LiveStream
    {

        /// <summary>
        /// Returns the same literal on every read and, being static, is shared by all instances.
        /// </summary>
        public static int Category { get { return 208; } }
        /// <summary>Live streams related to a listing page; 16 is the slot a show keeps its live streams in (ShowsController).</summary>
        public enum SubCategories { Items = 16 }

        public int ID { get; set; }
        public string Filename { get; set; }
        public string Keywords { get; set; }
        public string LinkLine { get; set; }
        public string Title { get; set; }
        public string Episode_Synopsis { get; set; }
        public string PosterPhotoURL { get; set; }
        public string ThumbnailPhotoURL { get; set; }
        public string HeroPhotoURL { get; set; }
        public string PreSlate { get; set; }
        public string PostSlate { get; set; }
        public string ErrorSlate { get; set; }
        public string OffSlate { get; set; }
        public string HlsUrl { get; set; }
        public string HdsUrl { get; set; }
        /// <summary>
        /// Mp4UrlUrl is filled from the Headline column, not from a StringData column like the
        /// other stream URLs.
        /// </summary>
        public string Mp4UrlUrl { get; set; }
        public string Rating { get; set; }
        public string Duration { get; set; }
        public string Broadcast_Status { get; set; }
        public string FacebookCommentingScript { get; set; }
        public string FacebookCommentingEmbed { get; set; }
        /// <summary>
        /// IS_Active and ShowCountdownClock are ints as ToInt returns them, not bools.
        /// </summary>
        public int IS_Active { get; set; }
        public int ShowCountdownClock { get; set; }
        /// <summary>
        /// The broadcast and watch-now windows are start/end pairs of non-nullable DateTime.
        /// </summary>
        public DateTime BroadcastStartDatetime { get; set; }
        public DateTime BroadcastEndDatetime { get; set; }
        public DateTime WatchNowLinkStartDatetime { get; set; }
        public DateTime WatchNowLinkEndDatetime { get; set; }
        public DateTime StartPublishDate { get; set; }
        public DateTime EndPublishDate { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
    }
}
