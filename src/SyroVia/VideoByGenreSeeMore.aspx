<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.VideoByGenreSeeMore" %>
<asp:Literal ID="videolistingLiteral" runat="server" />
