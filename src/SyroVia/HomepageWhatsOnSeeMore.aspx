<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.HomepageWhatsOnSeeMore" %>
<asp:Literal ID="whatsOnLiteral" runat="server" />
