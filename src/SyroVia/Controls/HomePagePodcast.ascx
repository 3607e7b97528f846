<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.HomePagePodcast" %>
<asp:Repeater ID="podcastRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
