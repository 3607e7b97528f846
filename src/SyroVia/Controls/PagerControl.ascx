<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PagerControl" %>
<script runat="server">string PageUrl(object n) { var q = HttpUtility.ParseQueryString(Request.QueryString.ToString()); q["page"] = n.ToString(); return Request.Path + "?" + q; }</script>
<% if (pager != null) foreach (var el in pager.Elements) { var n = el.Type == "Navigation" ? (el.Text == "Next" ? pager.CurrentPage + 1 : pager.CurrentPage - 1).ToString() : el.Text; %>
<% if (el.Type == "Gap" || el.IsCurrentPage) { %><span><%= el.Text %></span><% } else { %><a href="<%= HttpUtility.HtmlAttributeEncode(PageUrl(n)) %>"><%= el.Text %></a><% } %>
<% } %>
