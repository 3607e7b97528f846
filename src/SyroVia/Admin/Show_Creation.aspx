<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.Show_Creation" %>
<html><head><title>Show Creation</title></head><body>
<form id="form1" runat="server">
Website <asp:DropDownList ID="ddlSelectWebsite" runat="server" AutoPostBack="true" OnSelectedIndexChanged="selectWebsite_SelectedIndexChanged" />
Watch ID <asp:TextBox ID="txtWatchID" runat="server" /> <asp:CheckBox ID="chkWatchID" runat="server" />
Main menu item <asp:TextBox ID="txtMainMenuItem" runat="server" />
Video exclusives menu <asp:TextBox ID="txtMainNavVideoExclusivesID" runat="server" />
Videos menu <asp:TextBox ID="txtMainNavVideosID" runat="server" />
Show name <asp:TextBox ID="txtShowName" runat="server" />
Host name <asp:TextBox ID="txtHostName" runat="server" />
Sponsor page <asp:RadioButtonList ID="rbSponsorPage" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Yes" /></asp:RadioButtonList>
Content type <asp:DropDownList ID="ddlSelectContentType" runat="server" />
Sub content type <asp:DropDownList ID="ddlSelectSubContentType" runat="server" />
Genre <asp:DropDownList ID="ddlSelectGenre" runat="server" OnSelectedIndexChanged="selectGenre_SelectedIndexChanged" />
Sub genre <asp:DropDownList ID="ddlSelectSubGenre" runat="server" OnSelectedIndexChanged="selectSubGenre_SelectedIndexChanged" />
<asp:Button ID="createBtn" runat="server" Text="Create show" OnClick="createBtn_Click" />
<asp:Literal ID="message" runat="server" />
</form>
</body></html>
