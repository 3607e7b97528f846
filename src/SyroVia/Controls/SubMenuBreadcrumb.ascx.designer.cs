namespace SyroVia.Controls {
    
    
    public partial class SubMenuBreadcrumb {
        
        public string SubActive {
            get {
                return this._SubActive;
            }
            set {
                this._SubActive = value;
            }
		}
		
		public string extra_css { get; set; }
		public string fourth_html { get; set; }
		public Elsavel.Data.Menu FourthMenu { get; set; }
		public Elsavel.Data.Menu TertiaryMenu { get; set; }
		public Elsavel.Data.Menu SubMenu { get; set; }
		public System.Collections.Generic.List<Elsavel.Data.MenuItems> SubMenuItems { get; set; }
		public string breadcrumb_html { get; set;}
		public string use_h1_or_h2 { get; set; }

	}
}
