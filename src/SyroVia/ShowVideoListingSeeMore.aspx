<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ShowVideoListingSeeMore" %>
<asp:Literal ID="ScenesLiteral" runat="server" />
