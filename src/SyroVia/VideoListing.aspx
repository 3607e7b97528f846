<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.VideoListing" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingOneSubGenreorSubTopic" Src="~/Controls/VideoListingOneSubGenreorSubTopic.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:AdControl ID="rectangle2" runat="server" />
<uc:AdControl ID="rectangle3" runat="server" />
<uc:AdControl ID="rectangle4" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="magazine_listing_layout" runat="server">
</div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Panel ID="magazineVideoListingPanel" runat="server">
</asp:Panel>
<uc:VideoListingOneSubGenreorSubTopic ID="VideoListingOneSubGenreorSubTopic" runat="server" Visible="false" />
<asp:Panel ID="NoVideosPanel" runat="server" Visible="false">
</asp:Panel>
<asp:Literal ID="Message" runat="server" />
</asp:Content>
