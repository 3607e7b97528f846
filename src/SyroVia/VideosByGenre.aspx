<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.VideosByGenre" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideosByGenreControl" Src="~/Controls/VideosByGenreControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<asp:Panel ID="WatchBySubmenuPanel" runat="server">
</asp:Panel>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<asp:Panel ID="PanelVideoNotFound" runat="server">
</asp:Panel>
<div id="VideoPlayerControl" runat="server">
</div>
<asp:Literal ID="seasonLiteral" runat="server" />
<uc:VideosByGenreControl ID="VideosByGenreControl" runat="server" />
<asp:Panel ID="panel_not_found" runat="server" Visible="false">
</asp:Panel>
<uc:AdControl ID="leaderboard2" runat="server" />
</asp:Content>
