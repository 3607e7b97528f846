<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ShowHostListing" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="PortalMagazineSubscribe" Src="~/Controls/PortalMagazineSubscribe.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<div id="PageHeaderMicroSiteShow" runat="server" Visible="false">
</div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<div id="PageHeader_Network" runat="server">
</div>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<div id="PageHeader_Mag" runat="server">
</div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl1" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl1" runat="server" />
<div id="HostList_Network" runat="server">
</div>
<asp:Repeater ID="PersonalityRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<uc:AdControl ID="rectangle1" runat="server" />
<div id="HostList_Mag" runat="server">
</div>
<asp:Repeater ID="MagazineHostDetailRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<div id="MicroShowMain" runat="server" Visible="false">
</div>
<asp:Repeater ID="MicroShowPersonRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<asp:Literal ID="RightRailHostTitle" runat="server" />
<asp:Repeater ID="MicroShowPersonRepeater2" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<div id="getmagazineSection" runat="server">
</div>
<uc:PortalMagazineSubscribe ID="SubscribeMagazineControl" runat="server" />
<asp:Panel ID="NetworkAdPanel" runat="server">
</asp:Panel>
<uc:AdControl ID="leaderboard2" runat="server" />
</asp:Content>
