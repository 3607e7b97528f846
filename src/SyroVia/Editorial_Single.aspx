<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Editorial_Single" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingRecommendedControl" Src="~/Controls/ArticleListingRecommendedControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="AudioPlayerTop" Src="~/Controls/AudioPlayerTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="PortalMagazineSubscribe" Src="~/Controls/PortalMagazineSubscribe.ascx" %>
<%@ Register TagPrefix="uc" TagName="ProductBuyNowControl" Src="~/Controls/ProductBuyNowControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TrendingArticlesByGenre" Src="~/Controls/TrendingArticlesByGenre.ascx" %>
<%@ Register TagPrefix="uc" TagName="TrendingVideos" Src="~/Controls/TrendingVideos.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="AdControl1" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:AdControl ID="rectangle2" runat="server" />
<uc:AdControl ID="rectangle4" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<uc:AudioPlayerTop ID="AudioPlayerTop" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="magazine_content" runat="server"></div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<div id="main_article" runat="server"></div>
<div id="sponsor_left" runat="server"></div>
<div id="article_list_left" runat="server"></div>
<div id="magPromoRightRail" runat="server"></div>
<div id="GalleryStoryLead" runat="server"></div>
<asp:Literal ID="BylineandPostedDate" runat="server" />
<input type="hidden" id="gPage" runat="server" />
<input type="hidden" id="pCount" runat="server" />
<div id="hero_photo" runat="server"></div>
<asp:Literal ID="BylineandPostedDate2" runat="server" />
<div id="VideoPlayerDivIframe" runat="server"></div>
<div id="VideoPlayerDiv" runat="server"></div>
<div id="podcastplayer" runat="server"></div>
<uc:ProductBuyNowControl ID="ProductBuyNowController" runat="server" />
<asp:Literal ID="Message" runat="server" />
<div id="recommendedArticlesSection" runat="server"></div>
<uc:ArticleListingRecommendedControl ID="ArticleListingControlRecommended" runat="server" />
<uc:TrendingVideos ID="RecentVideosControl" runat="server" />
<div id="trendingArticlesSection" runat="server"></div>
<uc:ArticleListingControl ID="ArticleListingControlTrending" runat="server" />
<div id="moreSectionArticles" runat="server"></div>
<asp:Literal ID="SectionTitle" runat="server" />
<uc:ArticleListingControl ID="ArticleListingControlSection" runat="server" />
<div id="micrositepromo_content" runat="server"></div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumb1" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl1" runat="server" />
<asp:Literal ID="BylineandPostedDateMicrosite" runat="server" />
<div id="HeroImageDivMicrosite" runat="server"></div>
<div id="figcaption" runat="server"></div>
<div id="VideoPlayerDivMicrositeIframe" runat="server"></div>
<div id="VideoPlayerDivMicrosite" runat="server"></div>
<uc:ArticleListingControl ID="ArticleListingControlMicrositePromo" runat="server" />
<div id="portalcontent" runat="server"></div>
<div id="HeroImageDivPortal" runat="server"></div>
<asp:Literal ID="BylineandPostedDatePortal" runat="server" />
<div id="VideoPlayerDivPortal" runat="server"></div>
<div id="mag_premium_content_container" runat="server"></div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbPremium" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControlPremium" runat="server" />
<div id="Figure1" runat="server"></div>
<asp:Literal ID="BylineandPostedDatePremium" runat="server" />
<input type="hidden" id="Hidden1" runat="server" />
<input type="hidden" id="Hidden2" runat="server" />
<div id="Figure2" runat="server"></div>
<div id="mp_video_container_iframe" runat="server"></div>
<div id="mp_video_container" runat="server"></div>
<div id="mp_audio_article" runat="server"></div>
<asp:Literal ID="BylineandPostedDatePremium2" runat="server" />
<uc:ProductBuyNowControl ID="ProductBuyNowControl1" runat="server" />
<div id="mag_premium_latest_from" runat="server"></div>
<div id="sidebaradunit" runat="server"></div>
<div id="sponsorcontainer" runat="server"></div>
<div id="gopremium" runat="server"></div>
<uc:ArticleListingControl ID="RecommendedArticlesPortal" runat="server" />
<uc:TrendingVideos ID="TrendingVideos" runat="server" />
<div id="mid_ad" runat="server"></div>
<uc:TrendingArticlesByGenre ID="TrendingArticlesByGenre" runat="server" />
<div id="getmagazineSection" runat="server"></div>
<uc:PortalMagazineSubscribe ID="SubscribeMagazineControl" runat="server" />
<div id="videowrapper" runat="server"></div>
<div id="videoPlayerControlDiv" runat="server"></div>
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl1" runat="server" />
<h1><%= articleItem?.display_name_headline %></h1>
<%= articleItem?.story %>
</asp:Content>
