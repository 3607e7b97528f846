<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.AuthenticateTokenPremium" %>
<asp:Literal ID="authData" runat="server" />
