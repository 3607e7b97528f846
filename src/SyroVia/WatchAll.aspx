<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.WatchAll" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="PremiumDropDownMenuBreadcrumb" Src="~/Controls/PremiumDropDownMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="PromoCarouselControl" Src="~/Controls/PromoCarouselControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ShowListingControlPremium" Src="~/Controls/ShowListingControlPremium.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="WarMode" Src="~/Controls/WarMode.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<div id="MagazineTopSection" runat="server" Visible="false">
</div>
<uc:AdControl ID="adpos_top" runat="server" />
<uc:PremiumDropDownMenuBreadcrumb ID="PremiumBreadcrumb" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<uc:WarMode ID="WarMode" runat="server" />
<uc:PromoCarouselControl ID="PromoCarouselControl" runat="server" />
<div id="NoVideos" runat="server" Visible="false">
</div>
<asp:Repeater ID="MagazinePremiumVideoRepeater" runat="server" OnItemDataBound="MagazinePremiumVideoRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="MagazinePremiumVideoRepeaterHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Literal ID="SeeAllButtonHTML" runat="server" />
<div id="MagazinePopularVideosSection" runat="server">
</div>
<asp:Literal ID="PopularVidosHtml" runat="server" />
<div id="MagazinePremiumPopularVideosSection" runat="server">
</div>
<asp:Literal ID="PopularPremiumVidosHtml" runat="server" />
<div id="MagazineAdBottomSection" runat="server">
</div>
<div id="MagazinePremiumAdBottomSection" runat="server">
</div>
<uc:ShowListingControlPremium ID="ShowListingControlPremium" runat="server" />
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" />
</asp:Content>
