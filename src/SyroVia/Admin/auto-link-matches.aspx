<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.auto_link_matches" %>
<html><head><title>Auto Link Matches</title></head><body>
<form id="form1" runat="server">
<asp:HyperLink ID="AllMatches" runat="server" NavigateUrl="auto-link-matches.aspx" Text="All auto links" />
<asp:Label ID="PhraseLabel" runat="server" AssociatedControlID="Phrase" Text="Phrase" />
<asp:TextBox ID="Phrase" runat="server" />
<asp:Button ID="FindInArticles" runat="server" Text="Find in articles" OnClick="FindInArticles_Click" />
<div id="ArticleListing" runat="server">
<p><%= foundIn %> articles found <asp:Literal ID="PhraseMatchesNumber" runat="server" /></p>
<table><asp:Repeater ID="ListofMatchedArticles" runat="server" OnItemDataBound="ListofMatchedArticles_ItemDataBound"><ItemTemplate><tr><td><%# Eval("id") %></td><td><%# HttpUtility.HtmlEncode(Eval("display_name_headline") + "") %></td><td><asp:Literal ID="WebsiteName" runat="server" /></td></tr></ItemTemplate></asp:Repeater></table>
</div>
<div id="AutoTextLink" runat="server">
<asp:Literal ID="Literal1" runat="server" />
<table><asp:Repeater ID="AutoTextLinkRepeater" runat="server"><ItemTemplate><tr><td><%# Eval("id") %></td><td><a href="auto-link-matches.aspx?phrase=<%# HttpUtility.UrlEncode((string)Eval("keyword_or_phrase")) %>"><%# HttpUtility.HtmlEncode(Eval("keyword_or_phrase") + "") %></a></td><td><%# HttpUtility.HtmlEncode(Eval("url") + "") %></td><td><%# HttpUtility.HtmlEncode(Eval("url_target") + "") %></td></tr></ItemTemplate></asp:Repeater></table>
</div>
</form>
</body></html>
