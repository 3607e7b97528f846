<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.AudioTopMultiple" %>
<audio id="<%= ClientID %>_audio" controls></audio>
<script>
var <%= ClientID %>_settings = {
  mediaAnalyticsBeacon: <%= System.Web.HttpUtility.JavaScriptStringEncode(mediaAnalyticsBeacon, true) %>
};
</script>
