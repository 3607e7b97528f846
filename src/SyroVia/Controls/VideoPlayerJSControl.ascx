<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideoPlayerJSControl" %>
<asp:Panel ID="VideoPlayerJSPanel" runat="server" Visible="false">
<video id="<%= ClientID %>_video"></video>
<script>
var <%= ClientID %>_settings = {
  <%= MediaSource %>,
  videoId: <%= videoToPlay != null ? videoToPlay.id : videoId %>,
  title: <%= System.Web.HttpUtility.JavaScriptStringEncode(videoToPlay != null ? videoToPlay.display_name_headline : null, true) %>,
  duration: <%= System.Web.HttpUtility.JavaScriptStringEncode(videoToPlay != null ? videoToPlay.duration_ : null, true) %>,
  player: <%= videoPlayer != null ? videoPlayer.id : 0 %>,
  autoplay: <%= Autoplay ? "true" : "false" %>,
  bypassAds: <%= Bypassads ? "true" : "false" %>,
  videoAds: <%= System.Web.HttpUtility.JavaScriptStringEncode(videoAds, true) %>,
  mediaAnalyticsBeacon: <%= System.Web.HttpUtility.JavaScriptStringEncode(mediaAnalyticsBeacon, true) %>,
  googleUA: <%= System.Web.HttpUtility.JavaScriptStringEncode(GoogleUA, true) %>,
  pageView: <%= System.Web.HttpUtility.JavaScriptStringEncode(pageView, true) %>,
  dimensions: { playerId: <%= System.Web.HttpUtility.JavaScriptStringEncode(playerIdString, true) %><%= AddMoreAkamaiMetrics ? additionalDimensions : "" %> }
};
</script>
</asp:Panel>
<%= message %>
