<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.VideoDetailMagazine" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingControlMagazine" Src="~/Controls/VideoListingControlMagazine.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Literal ID="FilterSelectHTMLMagazine" runat="server" />
<asp:Panel ID="panel_not_found" runat="server" Visible="false">
</asp:Panel>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumb1" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl1" runat="server" />
<div id="relatedVideoSection2" runat="server">
</div>
<uc:VideoListingControlMagazine ID="VideoListingControlMagazineRelated2" runat="server" />
<div id="relatedloadmore" runat="server">
</div>
<div id="recommendedVideoSection2" runat="server">
</div>
<uc:VideoListingControlMagazine ID="VideoListingControlMagazineRecommended2" runat="server" />
<asp:Panel ID="panel_not_found_portal" runat="server" Visible="false">
</asp:Panel>
</asp:Content>
