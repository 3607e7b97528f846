namespace Elsavel
{
    public partial class Show_Creation
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlSelectWebsite;

        protected global::System.Web.UI.WebControls.TextBox txtWatchID;

        protected global::System.Web.UI.WebControls.CheckBox chkWatchID;

        protected global::System.Web.UI.WebControls.TextBox txtMainMenuItem;

        protected global::System.Web.UI.WebControls.TextBox txtMainNavVideoExclusivesID;

        protected global::System.Web.UI.WebControls.TextBox txtMainNavVideosID;

        protected global::System.Web.UI.WebControls.TextBox txtShowName;

        protected global::System.Web.UI.WebControls.TextBox txtHostName;

        protected global::System.Web.UI.WebControls.RadioButtonList rbSponsorPage;

        protected global::System.Web.UI.WebControls.DropDownList ddlSelectContentType;

        protected global::System.Web.UI.WebControls.DropDownList ddlSelectSubContentType;

        protected global::System.Web.UI.WebControls.DropDownList ddlSelectGenre;

        protected global::System.Web.UI.WebControls.DropDownList ddlSelectSubGenre;

        protected global::System.Web.UI.WebControls.Button createBtn;

        protected global::System.Web.UI.WebControls.Literal message;
    }
}
