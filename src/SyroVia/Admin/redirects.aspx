<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.Redirects" %>
<html><head><title>Redirects</title></head><body>
<form id="form1" runat="server">
<asp:TextBox ID="searchRedirectString" runat="server" />
<asp:Button ID="SearchSubmit" runat="server" Text="Search" OnClick="SearchSubmit_Click" />
<asp:ImageButton ID="RefreshSearch" runat="server" AlternateText="Refresh" />
<asp:Literal ID="NotFound" runat="server" Visible="false" Text="No redirects found." />
<asp:Panel ID="SearchResultsPanel" runat="server" Visible="false"><table>
<asp:Repeater ID="searchResultsRepeater" runat="server"><ItemTemplate><tr><td><a href="redirectEdit.aspx?id=<%# Eval("id") %>"><%# Eval("id") %></a></td><td><%# HttpUtility.HtmlEncode(Eval("oldurl") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("newurl") + "") %></td><td><%# Eval("newcompassid") %></td><td><%# HttpUtility.HtmlEncode(Eval("newcompasscategory") + "") %></td><td><%# Eval("oldcompassid") %></td><td><%# HttpUtility.HtmlEncode(Eval("friendlyurl") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("websitename") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("redirecttype") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("redirectsource") + "") %></td><td><%# Eval("createdate") %></td></tr></ItemTemplate></asp:Repeater>
</table></asp:Panel>
<asp:Literal ID="Message" runat="server" />
Old URL <asp:TextBox ID="oldurl" runat="server" />
Template <asp:DropDownList ID="newtemplate" runat="server" />
Compass ID <asp:TextBox ID="newcompassid" runat="server" />
Compass category <asp:DropDownList ID="newcompasscategory" runat="server" />
Original ID <asp:TextBox ID="orig_id" runat="server" />
Friendly URL <asp:TextBox ID="friendlyurl" runat="server" />
New URL <asp:TextBox ID="newurl" runat="server" />
<asp:CheckBox ID="HasUTM" runat="server" Text="UTM" AutoPostBack="true" OnCheckedChanged="HasUTM_CheckedChanged" />
<asp:Panel ID="UTMEntryPanel" runat="server" Visible="false">
source <asp:TextBox ID="utmsource" runat="server" /> medium <asp:TextBox ID="utmmedium" runat="server" /> campaign <asp:TextBox ID="utmcampaign" runat="server" />
<asp:Button ID="AppendUTMBtn" runat="server" Text="Append UTM" OnClick="AppendUTM_Click" />
</asp:Panel>
Website <asp:DropDownList ID="websiteid" runat="server" />
Type <asp:TextBox ID="redirect_type" runat="server" />
Source <asp:TextBox ID="redirect_source" runat="server" />
<asp:Button ID="submit" runat="server" Text="Create redirect" OnClick="Submit_Click" />
</form>
</body></html>
