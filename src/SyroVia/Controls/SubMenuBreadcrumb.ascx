<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.SubMenuBreadcrumb" %>
<%= breadcrumb_html %>
