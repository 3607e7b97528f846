<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.LoginPremium" MasterPageFile="~/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="AdControl1" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<asp:Literal ID="Message" runat="server" />
<input type="text" id="email" runat="server" />
<input type="password" id="pass" runat="server" />
<asp:LinkButton ID="LogInButton" runat="server"  OnClick="loginButton_Click" />
<asp:LinkButton ID="CancelButton" runat="server"  OnClick="cancelButton_Click" />
</asp:Content>
