<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.sitemap_news" %>
<form id="form1" runat="server">
</form>
