<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.AudioArticles" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="AudioArticleListing" Src="~/Controls/AudioArticleListing.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="PageHeader_Network" runat="server"></div>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<div id="PageHeader_Mag" runat="server"></div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl1" runat="server" />
<div id="PageHeaderPortal" runat="server"></div>
<uc:SubMenuControl ID="SubMenuControl1" runat="server" />
<div id="MagNetAudioArticlesLayout" runat="server"></div>
<uc:AdControl ID="adpos_righta" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<uc:AudioArticleListing ID="AudioArticleListingControl" runat="server" />
<div id="PortalArticlesLayout" runat="server"></div>
<asp:Literal ID="FilterSelectHTML" runat="server" />
<uc:AudioArticleListing ID="PortalAudioArticleListing" runat="server" />
<uc:AdControl ID="adpos_rightA_portal" runat="server" />
<uc:AdControl ID="adpos_bottom" runat="server" />
<asp:Panel ID="panel_not_found" runat="server"></asp:Panel>
</asp:Content>
