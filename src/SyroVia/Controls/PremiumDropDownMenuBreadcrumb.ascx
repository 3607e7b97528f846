<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PremiumDropDownMenuBreadcrumb" %>
<%= breadcrumb_html %>
