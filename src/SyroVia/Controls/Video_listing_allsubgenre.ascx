<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideoListingAllSubGenre" %>
<asp:Literal ID="SubGenreListHtml" runat="server" />
