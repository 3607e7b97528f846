<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.PortalVideoGenreSeeMore" %>
<asp:Literal ID="videolistingLiteral" runat="server" />
