<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.LoginMagazine" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<asp:Literal ID="Message" runat="server" />
<input type="text" id="email" runat="server" />
<input type="password" id="pass" runat="server" />
<asp:LinkButton ID="LogInButton" runat="server"  OnClick="loginButton_Click" />
<asp:LinkButton ID="CancelButton" runat="server"  OnClick="cancelButton_Click" />
</asp:Content>
