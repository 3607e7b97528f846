<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.AdControlMagSales" %>
<%= Story %>
