<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.VideoListingMicroSite" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="PortalMagazineSubscribe" Src="~/Controls/PortalMagazineSubscribe.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TrendingVideos" Src="~/Controls/TrendingVideos.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Repeater ID="PromoRepeater" runat="server" OnItemDataBound="PromoRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="promoHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="trendingVideosBySubGenreRepeater" runat="server" OnItemDataBound="trendingVideosBySubGenreRepeater_ItemDataCreated"><ItemTemplate>
  <uc:TrendingVideos ID="TrendingVideosControl" runat="server" />
</ItemTemplate></asp:Repeater>
<div id="getmagazineSection" runat="server">
</div>
<uc:PortalMagazineSubscribe ID="SubscribeMagazineControl" runat="server" />
</asp:Content>
