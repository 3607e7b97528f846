<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ResetSchedule" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<asp:Literal ID="scheduletabs" runat="server" />
<asp:Literal ID="scheduleHTML" runat="server" />
<uc:AdControl ID="adpos_bottom" runat="server" />
</asp:Content>
