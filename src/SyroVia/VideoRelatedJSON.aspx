<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.VideoRelatedJSON" %>
<asp:Literal ID="RelatedVideoJSON" runat="server" />
