<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.RedirectEdit" %>
<html><head><title>Edit Redirect</title></head><body>
<form id="form1" runat="server">
<asp:Literal ID="Message" runat="server" />
<asp:Literal ID="ErrorMessage" runat="server" />
<asp:Panel ID="closePanel" runat="server" Visible="false"><input type="submit" id="closeWindow" runat="server" value="Close" onclick="window.close();return false;" /></asp:Panel>
<asp:Panel ID="fields" runat="server">
Old URL <asp:TextBox ID="oldurl" runat="server" />
Template <asp:DropDownList ID="newtemplate" runat="server" />
Compass ID <asp:TextBox ID="newcompassid" runat="server" />
Compass category <asp:DropDownList ID="newcompasscategory" runat="server" />
Original ID <asp:TextBox ID="orig_id" runat="server" />
Friendly URL <asp:TextBox ID="friendlyurl" runat="server" />
New URL <asp:TextBox ID="newurl" runat="server" />
Website <asp:DropDownList ID="websiteid" runat="server" />
Type <asp:TextBox ID="redirect_type" runat="server" />
Source <asp:TextBox ID="redirect_source" runat="server" />
<asp:Button ID="submit" runat="server" Text="Update redirect" OnClick="Submit_Click" />
</asp:Panel>
</form>
</body></html>
