namespace SyroVia.Controls {
    
    
    public partial class VideoPlayerJSControl {
        
        /// <summary>
        /// VideoPlayerJSPanel control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Panel VideoPlayerJSPanel;
        
        public int videoId;
		public int websiteID;
		public Elsavel.Data.Video videoToPlay { get; set; }
		public Elsavel.Data.VideoPlayer videoPlayer { get; set; }
		public string message;
		public string MediaSource;
		public string mediaAnalyticsBeacon;
		public string videoAds;
		public string GoogleUA;
		public string pageView;
		public bool Autoplay;
		public bool Bypassads;
		public bool BypassReccomended;
		public string videoTitle { get; set; }
		public string videoTeaser { get; set; }
		public AkamaiPlayerIdValue mediaAnalyticsPlayerId { get; set; }
		public string playerIdString { get; set; }
		public bool AddMoreAkamaiMetrics;
		public string additionalDimensions;

		/*new token 1/19/2017*/
		protected Elsavel.Akamai.TokenAuth.ITokenGenerator tokenGenerator;
		private string _tokenQueryString;
	}
}
