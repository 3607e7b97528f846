<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.WatchListing" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="HomePageTopCarousel" Src="~/Controls/HomePageTopCarousel.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="PortalMagazineSubscribe" Src="~/Controls/PortalMagazineSubscribe.ascx" %>
<%@ Register TagPrefix="uc" TagName="PromoControl" Src="~/Controls/PromoControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ScheduleBannerControl" Src="~/Controls/ScheduleBannerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingControl" Src="~/Controls/VideoListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="WarMode" Src="~/Controls/WarMode.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" Visible="false" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<uc:WarMode ID="WarMode" runat="server" />
<div id="video_of_day" runat="server">
</div>
<uc:PromoControl ID="LiveEventPromo" runat="server" />
<asp:Repeater ID="trendingVideosByGenreRepeater" runat="server" OnItemDataBound="trendingVideosByGenreRepeater_ItemDataBound"><ItemTemplate>
  <uc:VideoListingControl ID="VideoListingControl" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Literal ID="FilterSelectHTML" runat="server" />
<asp:Literal ID="portalAllGenreVidosHtml" runat="server" />
<div id="PortalLoadMore" runat="server">
</div>
<uc:AdControl ID="adpos_mid" runat="server" />
<div id="popularTVNetwork" runat="server">
</div>
<asp:Repeater ID="networkPromosSchedule" runat="server" OnItemDataBound="networkPromosSchedule_ItemDataBound"><ItemTemplate>
  <uc:HomePageTopCarousel ID="HomePageTopCarousel" runat="server" />
  <uc:ScheduleBannerControl ID="ScheduleBanner" runat="server" />
</ItemTemplate></asp:Repeater>
<div id="getmagazineSection" runat="server">
</div>
<uc:PortalMagazineSubscribe ID="SubscribeMagazineControl" runat="server" />
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" Visible="false" />
</asp:Content>
