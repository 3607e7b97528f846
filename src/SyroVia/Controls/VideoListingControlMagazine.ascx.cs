namespace SyroVia.Controls
{
    /// <summary>
    /// The video listing of the magazine video detail page: VideoListingControl, whose listing id
    /// the magazine page sets as listingID.
    /// </summary>
    public class VideoListingControlMagazine : VideoListingControl
    {
        public int listingID { get { return listingid; } set { listingid = value; } }
    }
}
