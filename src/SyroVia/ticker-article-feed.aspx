<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Ticker_Article_Feed" %>
<% if (ticker_nodes != null) foreach (var t in ticker_nodes) { %><%= t.topic %> <%= t.headline %> <%= t.updated %>
<% } %><%= msg %>
