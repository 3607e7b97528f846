<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.VideoThumbnailSelection" %>
<html><head><title>Video Thumbnail</title></head><body>
<form id="form1" runat="server">
<% if (videoItem != null) { %><h1><%: videoItem.display_name_headline %></h1><p><%: videoItem.thumbnail_image_url %></p><% } %>
<%= season_episode_html %>
<asp:Literal ID="SaveUpdateMessage" runat="server" />
<input type="hidden" id="videoThumbnail" runat="server" />
<asp:HiddenField ID="videoIdHidden" runat="server" />
<asp:HiddenField ID="websiteIdHidden" runat="server" />
<asp:HiddenField ID="compassuserIdHidden" runat="server" />
<asp:Button ID="SaveonClick" runat="server" Text="Save" OnClick="SaveImage_Click" />
<asp:Button ID="CancelonClick" runat="server" Text="Cancel" OnClick="Cancel_Click" />
<asp:Panel ID="panel_not_found" runat="server" Visible="false">Video not found.</asp:Panel>
</form>
</body></html>
