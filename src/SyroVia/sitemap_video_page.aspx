<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.sitemap_video_page" ContentType="text/xml" %><?xml version="1.0" encoding="UTF-8"?>
<urlset xmlns="http://www.sitemaps.org/schemas/sitemap/0.9" xmlns:video="http://www.google.com/schemas/sitemap-video/1.1"><% foreach (var n in sitemap_nodes) { %>
<url><loc><%= n.loc %></loc><video:video><video:thumbnail_loc><%= HttpUtility.HtmlEncode(n.video.thumbnail_loc) %></video:thumbnail_loc><video:title><%= HttpUtility.HtmlEncode(n.video.title) %></video:title><video:description><%= HttpUtility.HtmlEncode(n.video.description) %></video:description><video:content_loc><%= HttpUtility.HtmlEncode(n.video.content_loc) %></video:content_loc></video:video></url><% } %>
</urlset>
