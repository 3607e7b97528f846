namespace Elsavel
{

    public partial class auto_link_matches
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.HyperLink AllMatches;

        protected global::System.Web.UI.WebControls.Label PhraseLabel;

        protected global::System.Web.UI.WebControls.TextBox Phrase;

        protected global::System.Web.UI.WebControls.Button FindInArticles;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ArticleListing;

        protected global::System.Web.UI.WebControls.Literal PhraseMatchesNumber;

        protected global::System.Web.UI.WebControls.Repeater ListofMatchedArticles;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl AutoTextLink;

        protected global::System.Web.UI.WebControls.Literal Literal1;

        protected global::System.Web.UI.WebControls.Repeater AutoTextLinkRepeater;
    }
}
