<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.LiveListing" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<asp:Panel ID="WatchBySubmenuPanel" runat="server"></asp:Panel>
<div id="micrositepromo_content" runat="server"></div>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<uc:SubMenuControl ID="TertMenuControl" runat="server" />
<div id="network_content" runat="server"></div>
<asp:Panel ID="livestreamlistingPanel" runat="server"></asp:Panel>
<asp:Repeater ID="LiveStreamRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Panel ID="panel_not_found" runat="server"></asp:Panel>
<uc:AdControl ID="leaderboard2" runat="server" />
</asp:Content>
