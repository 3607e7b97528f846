<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.video_detail" MasterPageFile="~/Admin/admin.master" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<% if (videoItem != null) { %><h1><%: videoItem.display_name_headline %></h1><p><%: videoItem.teaser %></p><% } %>
<%= season_episode_html %>
<asp:Panel ID="panel_not_found" runat="server" Visible="false">Video not found.</asp:Panel>
<h2>Shows</h2><asp:Repeater ID="ShowsRepeater" runat="server"><ItemTemplate><div><%# Eval("id") %> <%# HttpUtility.HtmlEncode(Eval("Title") + "") %></div></ItemTemplate></asp:Repeater><asp:Literal ID="ShowsNoneFound" runat="server" Visible="false" Text="None found." />
<h2>Articles</h2><asp:Repeater ID="ArticlesRepeater" runat="server"><ItemTemplate><div><%# Eval("id") %> <%# HttpUtility.HtmlEncode(Eval("display_name_headline") + "") %></div></ItemTemplate></asp:Repeater><asp:Literal ID="ArticleNoneFound" runat="server" Visible="false" Text="None found." />
<h2>Genres</h2><asp:Repeater ID="GenreRepeater" runat="server"><ItemTemplate><div><%# Eval("id") %> <%# HttpUtility.HtmlEncode(Eval("page_title") + "") %></div></ItemTemplate></asp:Repeater><asp:Literal ID="GenreNoneFound" runat="server" Visible="false" Text="None found." />
<h2>Sub genres</h2><asp:Repeater ID="SubGenreRepeater" runat="server"><ItemTemplate><div><%# Eval("id") %> <%# HttpUtility.HtmlEncode(Eval("page_title") + "") %></div></ItemTemplate></asp:Repeater><asp:Literal ID="SubGenreRepeaterNoneFound" runat="server" Visible="false" Text="None found." />
<h2>Sub genre topics</h2><asp:Repeater ID="SubGenreTopicRepeater" runat="server"><ItemTemplate><div><%# Eval("id") %> <%# HttpUtility.HtmlEncode(Eval("page_title") + "") %></div></ItemTemplate></asp:Repeater><asp:Literal ID="SubGenreTopicNoneFound" runat="server" Visible="false" Text="None found." />
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" Visible="false" />
</asp:Content>
