<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls._MetaTags" %>
<title><%= PageTitle %></title>
<meta name="description" content="<%= PageDescription %>" />
