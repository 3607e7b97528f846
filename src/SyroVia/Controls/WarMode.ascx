<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.WarMode" %>
<%= WarModePromo != null ? WarModePromo.display_name_headline : "" %>
