using System;
using Elsavel.Data;

namespace SyroVia.Controls
{
    /// <summary>
    /// Player block of a show page: the video to play in the site's video frame (or its title when
    /// no frame is used), the season/episode line of a premium episode and a watch-now link to the show.
    /// </summary>
    public class ShowVideoPlayerControl : BaseUserControl
    {
        public Show show { get; set; }
        public Video videoToPlay { get; set; }
        public int videoId { get; set; }
        public string videoAdTagID { get; set; }
        public bool showWatchNow { get; set; }
        public bool showVideoIframe { get; set; }
        public bool isPremiumMagazineSecondLayout { get; set; }
        public string PremiumSeasonEpisodeInfo { get; set; }
        public bool PremiumEpisodeIsFree { get; set; }
        public string message;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (videoToPlay == null)
                message = "No videos are currently found";
        }
    }
}
