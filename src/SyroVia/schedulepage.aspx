<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.GetScheduleXml" ContentType="text/xml" %><?xml version="1.0" encoding="utf-8"?>
<schedule><% if (Days != null) foreach (var d in Days) { %>
<day><%= d %></day><% } %><% foreach (var list in new[] { new { Name = "genre", Items = Genres }, new { Name = "showing", Items = Showings }, new { Name = "unmatched", Items = Unmatched } }) if (list.Items != null) foreach (var item in list.Items) { %>
<%= "<" + list.Name + ">" %><% foreach (var kv in item) { %><%= "<" + kv.Key + ">" + HttpUtility.HtmlEncode(kv.Value) + "</" + kv.Key + ">" %><% } %><%= "</" + list.Name + ">" %><% } %>
</schedule>
