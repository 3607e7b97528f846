namespace Elsavel
{
    public partial class Watch_Listing_Creation
    {
        protected global::System.Web.UI.WebControls.DropDownList selectWebsite;

        protected global::System.Web.UI.WebControls.Button createBtn;

        protected global::System.Web.UI.WebControls.Literal message;
    }
}
