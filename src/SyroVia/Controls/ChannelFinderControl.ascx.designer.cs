namespace SyroVia.Controls
{
    public partial class ChannelFinderControl
    {
        protected global::System.Web.UI.WebControls.Panel SuccessPanel;
        protected global::System.Web.UI.WebControls.Panel zipcode_find_country;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl countryList;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.Panel ChannelResults;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ResultsForZip;
        protected global::System.Web.UI.WebControls.Repeater ChannelFinderRepeater;
        protected global::System.Web.UI.WebControls.Panel RequestChannelForm;
        protected global::System.Web.UI.WebControls.Label RequestStory;
        protected global::System.Web.UI.HtmlControls.HtmlInputText first_name;
        protected global::System.Web.UI.HtmlControls.HtmlInputText last_name;
        protected global::System.Web.UI.HtmlControls.HtmlInputText email;
        protected global::System.Web.UI.HtmlControls.HtmlInputText city;
        protected global::System.Web.UI.HtmlControls.HtmlSelect state;
        protected global::System.Web.UI.HtmlControls.HtmlInputText zip_input;
        protected global::System.Web.UI.WebControls.Button RequestContinue;
    }
}
