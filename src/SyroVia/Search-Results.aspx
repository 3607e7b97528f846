<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Search_Results" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:AdControl ID="rectangle2" runat="server" />
<uc:AdControl ID="rectangle3" runat="server" />
<uc:AdControl ID="rectangle4" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
</asp:Content>
