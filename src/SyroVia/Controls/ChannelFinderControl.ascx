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
  <select id="state" runat="server">
    <option value=""></option>
    <option value="AL">Alabama</option>
    <option value="AK">Alaska</option>
    <option value="AZ">Arizona</option>
    <option value="AR">Arkansas</option>
    <option value="CA">California</option>
    <option value="CO">Colorado</option>
    <option value="CT">Connecticut</option>
    <option value="DE">Delaware</option>
    <option value="DC">District of Columbia</option>
    <option value="FL">Florida</option>
    <option value="GA">Georgia</option>
    <option value="HI">Hawaii</option>
    <option value="ID">Idaho</option>
    <option value="IL">Illinois</option>
    <option value="IN">Indiana</option>
    <option value="IA">Iowa</option>
    <option value="KS">Kansas</option>
    <option value="KY">Kentucky</option>
    <option value="LA">Louisiana</option>
    <option value="ME">Maine</option>
    <option value="MD">Maryland</option>
    <option value="MA">Massachusetts</option>
    <option value="MI">Michigan</option>
    <option value="MN">Minnesota</option>
    <option value="MS">Mississippi</option>
    <option value="MO">Missouri</option>
    <option value="MT">Montana</option>
    <option value="NE">Nebraska</option>
    <option value="NV">Nevada</option>
    <option value="NH">New Hampshire</option>
    <option value="NJ">New Jersey</option>
    <option value="NM">New Mexico</option>
    <option value="NY">New York</option>
    <option value="NC">North Carolina</option>
    <option value="ND">North Dakota</option>
    <option value="OH">Ohio</option>
    <option value="OK">Oklahoma</option>
    <option value="OR">Oregon</option>
    <option value="PA">Pennsylvania</option>
    <option value="RI">Rhode Island</option>
    <option value="SC">South Carolina</option>
    <option value="SD">South Dakota</option>
    <option value="TN">Tennessee</option>
    <option value="TX">Texas</option>
    <option value="UT">Utah</option>
    <option value="VT">Vermont</option>
    <option value="VA">Virginia</option>
    <option value="WA">Washington</option>
    <option value="WV">West Virginia</option>
    <option value="WI">Wisconsin</option>
    <option value="WY">Wyoming</option>
  </select>
  <asp:Button ID="RequestContinue" runat="server" Text="Continue" OnClick="SubmitButton_Click" />
</asp:Panel>
<asp:Panel ID="SuccessPanel" runat="server" Visible="false">
  <p>Thank you. Your request has been sent.</p>
</asp:Panel>
