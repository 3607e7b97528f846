<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.VideoListingControlSpecialty" %>
<asp:Repeater ID="VideoRepeater" runat="server" OnItemDataBound="VideoRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="VideoWebsiteName" runat="server" />
  <asp:Literal ID="ListingID" runat="server" />
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
