<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ShowEpisodeListing" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="PageHeader_Mag" runat="server">
</div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Literal ID="EpisodeDDL" runat="server" />
<asp:Literal ID="FilterSelectHTML" runat="server" />
<asp:Repeater ID="videoRepeater" runat="server" OnItemDataBound="videoRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="VideoHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Panel ID="panel_not_found" runat="server" Visible="false">
</asp:Panel>
</asp:Content>
