<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PodcastDetailControl" %>
<asp:Panel ID="PodcastPanel" runat="server">
  <%= playerdata %>
  <asp:Repeater ID="PodcastEpisodeRepeater" runat="server" OnItemCreated="PodcastEpisodeRepeater_ItemCreated"><ItemTemplate>
    <%# Eval("display_name_headline") %>
  </ItemTemplate></asp:Repeater>
  <asp:Literal ID="SeeMoreHtml" runat="server" />
</asp:Panel>
