<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideoPlayerControl" %>
<%= videoToPlay != null ? videoToPlay.display_name_headline : message %>
