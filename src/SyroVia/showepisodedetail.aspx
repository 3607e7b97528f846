<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ShowEpisodeDetail" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ValnoTixShowsControl" Src="~/Controls/ValnoTixShowsControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="AdControl1" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="PageHeader_Mag" runat="server">
</div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Literal ID="videoTeaser" runat="server" />
<asp:Literal ID="FilterSelectPremiumHTML" runat="server" />
<asp:Repeater ID="MagPremiumEpisodeCarouselRepeater" runat="server" OnItemDataBound="MagPremiumEpisodeCarouselRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="MagazinePremiumVideoRepeaterHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<uc:ValnoTixShowsControl ID="ValnoTixShows" runat="server" />
<asp:Panel ID="NotFoundPanel" runat="server">
</asp:Panel>
<uc:AdControl ID="adpos_bottomA" runat="server" />
</asp:Content>
