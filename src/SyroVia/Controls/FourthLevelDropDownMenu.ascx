<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.FourthLevelDropDownMenu" %>
<%= fourth_html %>
