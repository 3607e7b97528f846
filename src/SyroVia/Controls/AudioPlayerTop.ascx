<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.AudioPlayerTop" %>
<%= audio_title %>
