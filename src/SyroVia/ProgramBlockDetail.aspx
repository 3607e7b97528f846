<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ProgramBlockDetail" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerControl" Src="~/Controls/VideoPlayerControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<%= PageTitle %> <%= Teaser %> <%= Story %>
<asp:Literal ID="AllProgramBlocks" runat="server" />
<uc:VideoPlayerControl ID="VideoPlayerControl" runat="server" />
<asp:Panel ID="theshowspanel" runat="server">
</asp:Panel>
<asp:Literal ID="ScheduledShows" runat="server" />
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" />
</asp:Content>
