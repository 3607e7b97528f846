<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.audio_iframe" %>
<%= mediaAnalyticsBeacon %>
