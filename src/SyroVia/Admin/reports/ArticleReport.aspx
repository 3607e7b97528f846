<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.reports.ArticleReport" %>
<html><head><title>Article Report</title></head><body>
<form id="form1" runat="server">
<asp:CheckBoxList ID="WebsiteBrandList" runat="server" />
<asp:TextBox ID="compassid_textbox" runat="server" />
<asp:TextBox ID="headline_textbox" runat="server" />
<asp:TextBox ID="videotitle_textbox" runat="server" />
<asp:TextBox ID="keywords_textbox" runat="server" />
<asp:CheckBox ID="chkIncorrectInactiveSetting" runat="server" />
<asp:CheckBox ID="chkIgnoreDates" runat="server" />
<asp:Calendar ID="StartPublishDate" runat="server" />
<asp:Calendar ID="EndPublishDate" runat="server" />
<asp:Calendar ID="ModifyPublishDateStart" runat="server" />
<asp:Calendar ID="ModifyPublishDateEnd" runat="server" />
<asp:Button ID="btnSubmit" runat="server" Text="Search" OnClick="search_submit_Click" />
<asp:Button ID="Reset" runat="server" Text="Reset" OnClick="Reset_Click" />
</form>
<table><% foreach (var a in _ArticleReport) { %><tr><td><%= a.Id %></td><td><%: a.Website %></td><td><%: a.Headline %></td><td><%: a.Byline %></td><td><%: a.Link %></td><td><%= a.WeekPublished.ToString("yyyy-MM-dd") %></td><td><%= a.StartPublishDate %></td><td><%: a.VideoId %></td><td><%: a.VideoTitle %></td><td><%: a.Keywords %></td><td><%: a.InactiveWrong %></td></tr><% } %></table>
</body></html>
