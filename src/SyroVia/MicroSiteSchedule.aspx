<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.MicroSiteSchedule" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Literal ID="StoryLiteral" runat="server" />
<asp:Literal ID="dayNav" runat="server" />
<div id="NoSchedule" runat="server"></div>
<asp:Repeater ID="EpisodesRepeaterMonday" runat="server" OnItemDataBound="EpisodesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="episodePhoto" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="EpisodesRepeaterTuesday" runat="server" OnItemDataBound="EpisodesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="episodePhoto" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="EpisodesRepeaterWednesday" runat="server" OnItemDataBound="EpisodesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="episodePhoto" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="EpisodesRepeaterThursday" runat="server" OnItemDataBound="EpisodesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="episodePhoto" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="EpisodesRepeaterFriday" runat="server" OnItemDataBound="EpisodesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="episodePhoto" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="EpisodesRepeaterSaturday" runat="server" OnItemDataBound="EpisodesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="episodePhoto" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="EpisodesRepeaterSunday" runat="server" OnItemDataBound="EpisodesRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="episodePhoto" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
</asp:Content>
