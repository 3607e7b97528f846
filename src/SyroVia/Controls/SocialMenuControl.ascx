<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.SocialMenuControl" %>
<asp:Repeater ID="RepeaterNav" runat="server"><ItemTemplate>
  <a href="<%# HttpUtility.HtmlAttributeEncode(Eval("url") + "") %>"><%# HttpUtility.HtmlEncode(Eval("display_name_headline") + "") %></a>
</ItemTemplate></asp:Repeater>
