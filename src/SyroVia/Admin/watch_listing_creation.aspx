<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.Watch_Listing_Creation" %>
<html><head><title>Watch Listing Creation</title></head><body>
<form id="form1" runat="server">
Website <asp:DropDownList ID="selectWebsite" runat="server" OnSelectedIndexChanged="selectWebsite_SelectedIndexChanged" />
<asp:Button ID="createBtn" runat="server" Text="Create watch listing" OnClick="createBtn_Click" />
<asp:Literal ID="message" runat="server" />
</form>
</body></html>
