<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Listen" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="AudioArticleListing" Src="~/Controls/AudioArticleListing.ascx" %>
<%@ Register TagPrefix="uc" TagName="AudioTopMultiple" Src="~/Controls/AudioTopMultiple.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AudioTopMultiple ID="AudioTopmultiple" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:AdControl ID="adpos_mid" runat="server" />
<div id="PageHeader_Mag" runat="server"></div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Repeater ID="PodcastPromoRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<uc:AudioArticleListing ID="AudioArticleListingControl" runat="server" />
</asp:Content>
