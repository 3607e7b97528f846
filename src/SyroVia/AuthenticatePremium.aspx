<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.AuthenticatePremium" %>
<asp:Literal ID="authData" runat="server" />
