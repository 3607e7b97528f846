<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.audio_iframeV9" %>
<%= mediaAnalyticsBeacon %>
<%= audioSrc %>
