<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Event" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="PagerControl" Src="~/Controls/PagerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerControl" Src="~/Controls/VideoPlayerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:AdControl ID="rectangle2" runat="server" />
<uc:AdControl ID="rectangle4" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<asp:Panel ID="BestPlacesEditoral" runat="server"></asp:Panel>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumb" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<div id="best_ad_aside" runat="server"></div>
<uc:AdControl ID="Rectangle_1" runat="server" />
<asp:Panel ID="BestPlacesArticlePanel" runat="server"></asp:Panel>
<asp:Panel ID="BestHeroPhotoPanel" runat="server"></asp:Panel>
<div id="BestFigCaption" runat="server"></div>
<uc:VideoPlayerControl ID="VideoPlayerControl1" runat="server" />
<asp:Panel ID="MainPanel" runat="server"></asp:Panel>
<asp:Panel ID="SubMenuControlPanel" runat="server"></asp:Panel>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<asp:Panel ID="EditorialPanel" runat="server"></asp:Panel>
<div id="ad_aside" runat="server"></div>
<uc:AdControl ID="rectangle3" runat="server" />
<asp:Panel ID="Panel_Article" runat="server"></asp:Panel>
<asp:Panel ID="heroPhotoPanel" runat="server"></asp:Panel>
<div id="FigCaption" runat="server"></div>
<uc:VideoPlayerControl ID="VideoPlayerControlArticle" runat="server" />
<asp:Panel ID="Panel_FeaturedPhoto" runat="server"></asp:Panel>
<asp:Panel ID="Panel1" runat="server"></asp:Panel>
<asp:Panel ID="Panel_FeaturedVideo" runat="server"></asp:Panel>
<uc:VideoPlayerControl ID="VideoPlayerControl" runat="server" />
<uc:AdControl ID="Leaderboard2" runat="server" />
<asp:Literal ID="MoreHeadline" runat="server" />
<uc:ArticleListingControl ID="Article_ArticleListingControl" runat="server" />
<uc:PagerControl ID="PagerControl" runat="server" />
<asp:Panel ID="HostEditorialPanel" runat="server"></asp:Panel>
<asp:Panel ID="SubMenuControlPanel1" runat="server"></asp:Panel>
<uc:SubMenuControl ID="SubMenuControl1" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl1" runat="server" />
<div id="host_ad_aside" runat="server"></div>
<uc:AdControl ID="Rectangle_1B" runat="server" />
<asp:Panel ID="HostArticlePanel" runat="server"></asp:Panel>
<asp:Panel ID="HostHeroPhotoPanel" runat="server"></asp:Panel>
<div id="HostFigCaption" runat="server"></div>
<uc:VideoPlayerControl ID="HostVideoPlayerControl" runat="server" />
<asp:Panel ID="HostVideoPanel" runat="server"></asp:Panel>
<uc:VideoPlayerControl ID="HostVideoPlayerControl_Featured" runat="server" />
<uc:AdControl ID="Leaderboard3" runat="server" />
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl1" runat="server" />
<h1><%= articleItem?.display_name_headline %></h1>
<%= articleItem?.story %>
</asp:Content>
