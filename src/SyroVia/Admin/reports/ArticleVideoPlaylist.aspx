<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.reports.ArticleVideoPlaylist" %>
<html><head><title>Article Video Playlist Report</title></head><body>
<form id="form1" runat="server">
<asp:CheckBoxList ID="WebsiteBrandList" runat="server" />
<asp:Button ID="btnSubmit" runat="server" Text="Search" OnClick="search_submit_Click" />
<asp:Button ID="Export" runat="server" Text="Export CSV" OnClick="Export_Click" />
<asp:Button ID="Reset" runat="server" Text="Reset" OnClick="Reset_Click" />
</form>
<% if (searchDone) { %><table><% foreach (var r in _ArticleVideoPlaylistReport) { %><tr><td><%= r.homepageid %></td><td><%: r.homepagename %></td><td><%= r.videoID %></td><td><%: r.videoName %></td></tr><% } %></table><% } %>
</body></html>
