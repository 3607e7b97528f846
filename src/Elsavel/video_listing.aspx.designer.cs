namespace Elsavel
{
    public partial class video_listing
    {
        protected global::System.Web.UI.WebControls.TextBox keywords;
        protected global::System.Web.UI.WebControls.TextBox compassidtextbox;
        protected global::System.Web.UI.WebControls.TextBox brightcoveidtextbox;
        protected global::System.Web.UI.WebControls.DropDownList GenreListBox;
        protected global::System.Web.UI.WebControls.DropDownList SubGenreListBox;
        protected global::System.Web.UI.WebControls.DropDownList SubGenreTopicListBox;
        protected global::System.Web.UI.WebControls.CheckBox IdentifiedCheckBox;
        protected global::System.Web.UI.WebControls.CheckBox TranscodedCheckBox;
        protected global::System.Web.UI.WebControls.CheckBox ErroredCheckBox;
        protected global::System.Web.UI.WebControls.Button Reset;
        protected global::System.Web.UI.WebControls.Button submit;
        protected global::System.Web.UI.WebControls.Literal videoHtmlMag;
        protected global::SyroVia.Controls.PagerControlAdmin PagerControl;
    }
}
