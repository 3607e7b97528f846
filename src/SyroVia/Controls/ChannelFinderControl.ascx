<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ChannelFinderControl" %>
<asp:Label ID="lblMessage" runat="server" />
<asp:Panel ID="zipcode_find_country" runat="server">
  <input type="text" id="zip_input" runat="server" />
  <iframe id="countryList" runat="server"></iframe>
</asp:Panel>
<asp:Panel ID="ChannelResults" runat="server">
  <div id="ResultsForZip" runat="server">
  </div>
  <asp:Repeater ID="ChannelFinderRepeater" runat="server" OnItemDataBound="ChannelFinderRepeater_ItemDataBound"><ItemTemplate>
    <%# Eval("NAME") %>
    <asp:Literal ID="IsAvailable" runat="server" />
    <asp:Literal ID="Channel" runat="server" />
    <asp:Literal ID="TakeAction" runat="server" />
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="RequestChannelForm" runat="server">
  <asp:Label ID="RequestStory" runat="server" />
  <input type="text" id="first_name" runat="server" />
  <input type="text" id="last_name" runat="server" />
  <input type="text" id="email" runat="server" />
  <input type="text" id="city" runat="server" />
  <select id="state" runat="server"></select>
  <asp:Button ID="RequestContinue" runat="server" Text="Continue" OnClick="SubmitButton_Click" />
</asp:Panel>
<asp:Panel ID="SuccessPanel" runat="server">
</asp:Panel>
