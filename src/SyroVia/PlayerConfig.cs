using System.Web;
using Elsavel.Data;

namespace SyroVia
{
    /// <summary>
    /// The master class for a Player Config.  This contains all of the required Player config elements.
    /// </summary>
    public class PlayerConfig
    {
        public VideoPlayer Player;
        public Video Video;
        public MrssFeed MrssFeed;
        public FlashConfig FlashConfig;

        /// <summary>
        /// A comtainer object for a Player Config.  This is the master class for all types of player.
        /// </summary>
        /// <param name="player">The VideoPlayer Data Class"</param>
        /// <param name="video">The Video Data Class</param>
        public PlayerConfig(VideoPlayer player, Video video)
        {
            this.Player = player;
            this.Video = video;

            // The feed and the Flash config are built from the Player and Video fields just
            // assigned, so these two lines must stay after the assignments.
            MrssFeed = new MrssFeed(Player, Video);
            FlashConfig = new FlashConfig(Player);
        }

    }
}
