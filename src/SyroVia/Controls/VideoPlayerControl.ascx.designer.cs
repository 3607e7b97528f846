namespace SyroVia.Controls {
    
    
    public partial class VideoPlayerControl {
        
        public int videoId { get; set; }
		public Elsavel.Data.Video videoToPlay { get; set; }
		public Elsavel.Data.VideoPlayer videoPlayer { get; set; }
		
		public string message;
		public string MediaSource;
		public string videoTitle { get; set; }
		public string videoTeaser { get; set; }
		public string websiteType { get; set; }

	}
}
