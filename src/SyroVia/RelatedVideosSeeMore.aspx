<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.RelatedVideosSeeMore" %>
<asp:Literal ID="videolistingLiteral" runat="server" />
