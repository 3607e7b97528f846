<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Login" %>
<form id="form1" runat="server">
  <asp:Literal ID="Message" runat="server" />
  <input type="text" id="email" runat="server" />
  <input type="password" id="pass" runat="server" />
  <asp:LinkButton ID="LogInButton" runat="server"  OnClick="loginButton_Click" />
</form>
