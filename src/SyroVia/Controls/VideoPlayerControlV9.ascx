<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideoPlayerControlV9" %>
<%= videoToPlay != null ? videoToPlay.display_name_headline : message %>
