<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.sitemap" ContentType="text/xml" %><?xml version="1.0" encoding="UTF-8"?>
<urlset xmlns="http://www.sitemaps.org/schemas/sitemap/0.9"><% foreach (var n in sitemap_nodes) { %>
<url><loc><%= n.loc %></loc><% if (n.last_modified != null) { %><lastmod><%= n.last_modified %></lastmod><% } %></url><% } %>
</urlset>
