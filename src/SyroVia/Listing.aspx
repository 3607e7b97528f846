<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Listing" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingAllSubCategoryTopics" Src="~/Controls/ArticleListingAllSubCategoryTopics.ascx" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingAllSubcategories" Src="~/Controls/ArticleListingAllSubcategories.ascx" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingOneCatorSub" Src="~/Controls/ArticleListingOneCatorSub.ascx" %>
<%@ Register TagPrefix="uc" TagName="AudioArticleListing" Src="~/Controls/AudioArticleListing.ascx" %>
<%@ Register TagPrefix="uc" TagName="AudioTopMultiple" Src="~/Controls/AudioTopMultiple.ascx" %>
<%@ Register TagPrefix="uc" TagName="FeatauredArticle" Src="~/Controls/FeatauredArticle.ascx" %>
<%@ Register TagPrefix="uc" TagName="FourthLevelDropDownMenu" Src="~/Controls/FourthLevelDropDownMenu.ascx" %>
<%@ Register TagPrefix="uc" TagName="HomePageArticles" Src="~/Controls/HomePageArticles.ascx" %>
<%@ Register TagPrefix="uc" TagName="LatestArticles" Src="~/Controls/LatestArticles.ascx" %>
<%@ Register TagPrefix="uc" TagName="LatestArticlesPortal" Src="~/Controls/LatestArticlesPortal.ascx" %>
<%@ Register TagPrefix="uc" TagName="LatestDealsControl" Src="~/Controls/LatestDealsControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="PagerControl" Src="~/Controls/PagerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="PortalMagazineSubscribe" Src="~/Controls/PortalMagazineSubscribe.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TickerArticles" Src="~/Controls/TickerArticles.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingControl" Src="~/Controls/VideoListingControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:AdControl ID="rectangle2" runat="server" />
<uc:AdControl ID="rectangle3" runat="server" />
<uc:AdControl ID="rectangle4" runat="server" />
<uc:AudioTopMultiple ID="AudioTopmultiple" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="magazine_listing_layout" runat="server"></div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<uc:FourthLevelDropDownMenu ID="FourthLevelDropDownMenuControl" runat="server" />
<asp:Literal ID="fourthMenu" runat="server" />
<asp:Panel ID="ArticleListingState" runat="server"></asp:Panel>
<uc:FeatauredArticle ID="FeatauredArticle" runat="server" />
<uc:LatestArticles ID="LatestArticles" runat="server" />
<uc:ArticleListingAllSubcategories ID="ArticleListingAllSubcategories" runat="server" />
<uc:ArticleListingAllSubCategoryTopics ID="ArticleListingAllSubCategoryTopics" runat="server" />
<uc:ArticleListingOneCatorSub ID="ArticleListingOneCatorSub" runat="server" />
<asp:Panel ID="ArticleListingControlPanelNoneFound" runat="server"></asp:Panel>
<asp:Literal ID="Message" runat="server" />
<div id="magazine_sales_listing_layout" runat="server"></div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbSales" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControlSales" runat="server" />
<uc:FourthLevelDropDownMenu ID="FourthLevelDropDownMenuSales" runat="server" />
<asp:Literal ID="fourthMenuSales" runat="server" />
<uc:HomePageArticles ID="HomePageArticles" runat="server" />
<div id="magazinepremium_listing_layout" runat="server"></div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbPremium" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControlPremium" runat="server" />
<uc:ArticleListingControl ID="ArticleListingControlPremium" runat="server" />
<uc:PagerControl ID="PagerPremium" runat="server" />
<div id="gopremium" runat="server"></div>
<asp:Panel ID="ArticleListingNoneFoundPremium" runat="server"></asp:Panel>
<asp:Literal ID="MessagePremium" runat="server" />
<div id="micrositepromo_listing_layout" runat="server"></div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumb1" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl1" runat="server" />
<uc:FourthLevelDropDownMenu ID="FourthLevelDropDownMenuControl1" runat="server" />
<uc:ArticleListingControl ID="ArticleListingControlMicrositePromo" runat="server" />
<uc:PagerControl ID="PagerControl" runat="server" />
<div id="portal_listing_layout" runat="server"></div>
<uc:VideoListingControl ID="VideoListingControl" runat="server" />
<uc:LatestArticlesPortal ID="LatestArticlesGenre" runat="server" />
<uc:AdControl ID="adpos_mid" runat="server" />
<div id="getmagazineSection" runat="server"></div>
<uc:PortalMagazineSubscribe ID="SubscribeMagazineControl" runat="server" />
<uc:LatestDealsControl ID="LatestDealsControl" runat="server" />
<div id="portal_listen_all_layout" runat="server"></div>
<uc:SubMenuBreadcrumb ID="PortalSubBreadcrumbListenAll" runat="server" />
<uc:TertiaryMenuControl ID="PortalTertListenAll" runat="server" />
<div id="listenpodcastsection" runat="server"></div>
<asp:Repeater ID="PodcastPromoRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<uc:AudioArticleListing ID="AudioArticleListingPortal" runat="server" />
<div id="portal_listen_audio_articles_layout" runat="server"></div>
<uc:SubMenuBreadcrumb ID="PortalSubBreadcrumbListenAudioArticle" runat="server" />
<uc:TertiaryMenuControl ID="PortalTertListenAudioArticle" runat="server" />
<asp:Literal ID="FilterSelectHTML3" runat="server" />
<uc:AudioArticleListing ID="AudioArticleListingPortal1" runat="server" />
<div id="listenaudiopodcastsection" runat="server"></div>
<asp:Repeater ID="FeaturedPodcastRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<div id="portal_ticker_articles_layout" runat="server"></div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumb2" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl2" runat="server" />
<uc:TickerArticles ID="TickerArticlesControl" runat="server" />
<div id="portal_listen_genre_layout" runat="server"></div>
<uc:SubMenuBreadcrumb ID="PortalSubBreadcrumbListenAudioArticleGenre" runat="server" />
<uc:TertiaryMenuControl ID="PortalTertListenAudioArticleGenre" runat="server" />
<asp:Literal ID="FilterSelectHTML" runat="server" />
<uc:AudioArticleListing ID="AudioArticleGenreListingPortal" runat="server" />
<div id="listengenrepodcastsection" runat="server"></div>
<asp:Repeater ID="FeaturedPodcastRepeater2" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<div id="portal_magazines_layout" runat="server"></div>
<uc:SubMenuBreadcrumb ID="PortalSubMenuBreadcrumbMag" runat="server" />
<uc:TertiaryMenuControl ID="PortalTertiaryMenuControlMag" runat="server" />
<asp:Literal ID="SubscribeLiteral" runat="server" />
<uc:PortalMagazineSubscribe ID="PortalMagazineSubscribeControl" runat="server" />
<asp:Literal ID="BuyMagazinesLiteral" runat="server" />
<uc:PortalMagazineSubscribe ID="PortalMagazineBuy" runat="server" />
<uc:AdControl ID="AdControl2" runat="server" />
<asp:Literal ID="FooterJSLiteral" runat="server" />
</asp:Content>
