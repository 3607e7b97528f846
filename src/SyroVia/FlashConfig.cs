using Elsavel;

namespace SyroVia
{
    /// <summary>
    /// Contains settings for configuring a Flash-based video player.
    /// </summary>
    public class FlashConfig
    {
        /// <summary>
        /// Prepares a default instance of the player configuration.
        /// </summary>
        public FlashConfig()
        { }

        /// <summary>
        /// Prepares an instance of the player configuration using the given video player.
        /// </summary>
        /// <param name="player">A video player.</param>
        public FlashConfig( Elsavel.Data.VideoPlayer player )
        {
            // The URL is copied as stored, with no check.
            PlayerDirectoryUrl     = player.player_directory_url;
            // Each flag falls back to false when the stored value cannot be read as a boolean.
            EnableClosedCaptioningPlugin = player.enable_closed_captioning.ToBoolean( false );
            // The ad plugin is always enabled, whatever the player record says.
            EnableAdPlugin        = true;
            EnableComscorePlugin    = player.enable_comscore.ToBoolean( false );
            EnableNielsenPlugin     = player.enable_nielsen.ToBoolean( false );
            EnableAkamaiAnalytics   = player.enable_akamai_analytics.ToBoolean( false );
            EnableReplayButton      = player.enable_replay_button.ToBoolean( false );
            EnableShareButton       = player.enable_share_button.ToBoolean( false );
            EnablePlaylistButton    = player.enable_playlist_button.ToBoolean( false );
            EnableStatsButton    = player.enable_stats_button.ToBoolean( false );
            EnableFullscreenButton = player.enable_fullscreen_button.ToBoolean( false );
            EnableGoLiveButton = player.enable_go_live_button.ToBoolean( false );
            EnableChromecastButton = player.enable_chromecast_button.ToBoolean( false );
            AkamaiAnalyticsBeaconUrl = player.akamai_analytics_beacon_url;
        }

        /// <summary>
        /// Sets and gets the path to a directory containing the player files.
        /// </summary>
        public string PlayerDirectoryUrl { get; set; }

        /// <summary>
        /// Determines whether to enable the closed captioning plugin.
        /// </summary>
        public bool EnableClosedCaptioningPlugin { get; set; }

        /// <summary>
        /// Determines whether to enable the Nielsen plugin.
        /// </summary>
        public bool EnableNielsenPlugin { get; set; }

        /// <summary>
        /// Determines whether to enable the ComScore plugin.
        /// </summary>
        public bool EnableComscorePlugin { get; set; }

        /// <summary>
        /// Determines whether to enable the ad plugin.
        /// </summary>
        public bool EnableAdPlugin { get; set; }

        /// <summary>
        /// Determines whether to enable the Akamai Analytics.
        /// </summary>
        public bool EnableAkamaiAnalytics { get; set; }

        /// <summary>
        /// Determines whether to enable the replay button.
        /// </summary>
        public bool EnableReplayButton { get; set; }

        /// <summary>
        /// Determines whether to enable the share button.
        /// </summary>
        public bool EnableShareButton { get; set; }

        /// <summary>
        /// Determines whether to enable the playlist button.
        /// </summary>
        public bool EnablePlaylistButton { get; set; }

        /// <summary>
        /// Determines whether to enable the stats button.
        /// </summary>
        public bool EnableStatsButton { get; set; }

        /// <summary>
        /// Determines whether to enable the Golive button.
        /// </summary>
        public bool EnableGoLiveButton { get; set; }
                
        /// <summary>
        /// Determines whether to enable the Full screen button.
        /// </summary>
        public bool EnableFullscreenButton { get; set; }

        /// <summary>
        /// Determines whether to enable the Chromecast button.
        /// </summary>
        public bool EnableChromecastButton { get; set; }

        /// <summary>
        /// Sets and gets the Akamai Analytics Beacon Url.
        /// </summary>
        public string AkamaiAnalyticsBeaconUrl { get; set; }
    }
}
