<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.sitemap_home" %>
<form id="form1" runat="server">
</form>
