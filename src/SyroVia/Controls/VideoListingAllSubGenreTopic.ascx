<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideoListingAllSubGenreTopic" %>
<asp:Literal ID="SubGenreListHtml" runat="server" />
