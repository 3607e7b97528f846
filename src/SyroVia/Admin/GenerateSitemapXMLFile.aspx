<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.GenerateSitemapXMLFile" %>
<urlset><% foreach (var n in sitemap_nodes) { %><url><loc><%= n.loc %></loc></url><% } %></urlset>
