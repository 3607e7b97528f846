<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.FourthLevelDropDownMenu" %>
<%= menu_html %>
