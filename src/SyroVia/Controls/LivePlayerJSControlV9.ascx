<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.LivePlayerJSControlV9" %>
<asp:Panel ID="LivePlayerJSPanel" runat="server" Visible="false">
<video id="<%= ClientID %>_video"></video>
<script>
var <%= ClientID %>_settings = {
  <%= MediaSource %>,
  player: <%= VideoPlayer != null ? VideoPlayer.id : 0 %>,
  offlineSlate: <%= System.Web.HttpUtility.JavaScriptStringEncode(offlineSlate, true) %>,
  videoAds: <%= System.Web.HttpUtility.JavaScriptStringEncode(videoAds, true) %>,
  mediaAnalyticsBeacon: <%= System.Web.HttpUtility.JavaScriptStringEncode(mediaAnalyticsBeacon, true) %>,
  googleUA: <%= System.Web.HttpUtility.JavaScriptStringEncode(GoogleUA, true) %>
};
</script>
</asp:Panel>
<%= message %>
