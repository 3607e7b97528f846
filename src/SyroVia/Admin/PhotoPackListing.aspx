<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.PhotoPackListing" %>
<%@ Register TagPrefix="pp" TagName="Header" Src="~/Admin/PhotoPack/controls/Header.ascx" %>
<%@ Register TagPrefix="pp" TagName="MainNav" Src="~/Admin/PhotoPack/controls/MainNav.ascx" %>
<%@ Register TagPrefix="pp" TagName="Footer" Src="~/Admin/PhotoPack/controls/Footer.ascx" %>
<%@ Register TagPrefix="uc" TagName="PagerControlAdmin" Src="~/Controls/PagerControlAdmin.ascx" %>
<html><head><title>Photo Packs</title></head><body>
<pp:Header ID="Header" runat="server" />
<form id="frmMain" runat="server">
<pp:MainNav ID="MainNav" runat="server" />
<asp:HiddenField ID="CompassUserId" runat="server" />
<asp:Literal ID="MessageLiteral" runat="server" />
Name <input type="text" id="photoPackName" runat="server" />
Keywords <input type="text" id="keywords" runat="server" />
Website <asp:DropDownList ID="websiteSelect" runat="server" />
Editor <asp:DropDownList ID="editorSelect" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="0" Text="Please select your name" /></asp:DropDownList>
<asp:Button ID="Next" runat="server" Text="Next" OnClick="Next_Click" />
<asp:Button ID="Cancel" runat="server" Text="Cancel" OnClick="Reset_Click" />
Search <input type="text" id="search_keywords" runat="server" />
<asp:Button ID="search_submit" runat="server" Text="Search" OnClick="search_submit_Click" />
<asp:CheckBoxList ID="dropdownlist_filter_by_websites" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropdownlist_filter_by_SelectedIndexChanged" />
<asp:CheckBoxList ID="checkboxlist_editor" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dropdownlist_filter_by_SelectedIndexChanged" />
<table><asp:Repeater ID="RepeaterPhotoPackList" runat="server" OnItemDataBound="RepeaterPhotoPackList_ItemDataBound" OnItemCommand="RepeaterPhotoPackList_OnItemCommand"><ItemTemplate><tr>
<td><asp:Literal ID="BackgroundImageURL" runat="server" /></td>
<td><a href="photopackdetail.aspx?gallery-id=<%# Eval("id") %>&amp;websiteID=<%# Eval("website") %>&amp;compass-user-id=<%# compass_userid %>"><%# HttpUtility.HtmlEncode(Eval("display_name_headline") + "") %></a></td>
<td><%# HttpUtility.HtmlEncode(Eval("keywords") + "") %></td>
<td><asp:LinkButton ID="PhotoPackEditor" runat="server" Text='<%# Eval("created_by") %>' CommandName="FilterByUser" CommandArgument='<%# Eval("created_by") %>' /></td>
<td><asp:Button ID="ButtonDelete" runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Eval("id") %>' /></td>
</tr></ItemTemplate></asp:Repeater></table>
<uc:PagerControlAdmin ID="PagerControl" runat="server" />
<asp:Label ID="NoneFound" runat="server" Text="No photo packs found." Visible="false" />
<asp:Literal ID="JavascriptLiteral" runat="server" />
</form>
<pp:Footer ID="Footer" runat="server" />
</body></html>
