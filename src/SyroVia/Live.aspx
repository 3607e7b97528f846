<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Live" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="LivePlayerJSControlV9" Src="~/Controls/LivePlayerJSControlV9.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="PhotoGalleryListingControl" Src="~/Controls/PhotoGalleryListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingControl" Src="~/Controls/VideoListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerControlV9" Src="~/Controls/VideoPlayerControlV9.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTopV9" Src="~/Controls/VideoPlayerTopV9.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:VideoPlayerTopV9 ID="VideoPlayerTop" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:AdControl ID="adpos_righta" runat="server" />
<asp:Literal ID="FacebookScript" runat="server" />
<uc:SubMenuControl ID="TertMenuControl" runat="server" />
<asp:Panel ID="CamListRepeaterPanel" runat="server"></asp:Panel>
<asp:Literal ID="FacebookCommentingEmbed" runat="server" />
<asp:Panel ID="videolistingPanel" runat="server"></asp:Panel>
<uc:VideoListingControl ID="VideoListingControl" runat="server" />
<asp:Panel ID="photogalleryPanel" runat="server"></asp:Panel>
<uc:PhotoGalleryListingControl ID="PhotoGalleryListingControl" runat="server" />
<asp:Panel ID="WatchBySubmenuPanel" runat="server"></asp:Panel>
<div id="micrositepromo_content" runat="server"></div>
<uc:SubMenuControl ID="TertMenuControlMicro" runat="server" />
<uc:VideoPlayerControlV9 ID="VideoPlayerControl1" runat="server" />
<asp:Panel ID="CamListRepeaterPanel2" runat="server"></asp:Panel>
<asp:Panel ID="videolistingPanel1" runat="server"></asp:Panel>
<uc:VideoListingControl ID="VideoListingControl1" runat="server" />
<asp:Literal ID="FacebookCommentingEmbed2" runat="server" />
<asp:Panel ID="photogalleryPanel2" runat="server"></asp:Panel>
<uc:PhotoGalleryListingControl ID="PhotoGalleryListingControl1" runat="server" />
<uc:LivePlayerJSControlV9 ID="LivePlayerJS" runat="server" />
<%= camHTML %>
</asp:Content>
