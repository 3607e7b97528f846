<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.AudioPlayerTop" %>
<%= audio_title %>
<% if (audio_url != null) { %>
<audio id="<%= ClientID %>_audio" src="<%= System.Web.HttpUtility.HtmlAttributeEncode(audio_url) %>" controls></audio>
<script>
var <%= ClientID %>_settings = {
  src: <%= System.Web.HttpUtility.JavaScriptStringEncode(audio_url, true) %>,
  title: <%= System.Web.HttpUtility.JavaScriptStringEncode(audio_title, true) %>,
  poster: <%= System.Web.HttpUtility.JavaScriptStringEncode(audio_poster, true) %>,
  mediaAnalyticsBeacon: <%= System.Web.HttpUtility.JavaScriptStringEncode(mediaAnalyticsBeacon, true) %>
};
</script>
<% } %>
