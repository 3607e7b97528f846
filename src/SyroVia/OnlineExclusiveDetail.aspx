<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.OnlineExclusiveDetail" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ValnoTixShowsControl" Src="~/Controls/ValnoTixShowsControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="PageHeader_Network" runat="server"></div>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<asp:Panel ID="playerPanel" runat="server"></asp:Panel>
<asp:Literal ID="FilterSelectHTMLNetwork" runat="server" />
<asp:Repeater ID="EpisodeCarouselRepeater" runat="server" OnItemDataBound="EpisodeCarouselRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="VideoHTMLNetork" runat="server" />
</ItemTemplate></asp:Repeater>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Literal ID="videoTeaser" runat="server" />
<asp:Literal ID="FilterSelectHTMLMagazine" runat="server" />
<asp:Repeater ID="MagEpisodeCarouselRepeater" runat="server" OnItemDataBound="MagEpisodeCarouselRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="MagazineVideoRepeaterHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<uc:ValnoTixShowsControl ID="ValnoTixShows" runat="server" />
<asp:Panel ID="NoVideos" runat="server"></asp:Panel>
<asp:Literal ID="FilterSelectHTML" runat="server" />
<asp:Repeater ID="videoRepeater" runat="server" OnItemDataBound="videoRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="VideoHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Panel ID="panel_not_found" runat="server"></asp:Panel>
</asp:Content>
