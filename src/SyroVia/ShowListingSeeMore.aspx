<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ShowListingSeeMore" %>
<asp:Literal ID="showlistingLiteral" runat="server" />
