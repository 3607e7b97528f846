<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.HomePageWhatsOn" %>
<asp:Literal ID="whatsOnLiteral" runat="server" />
