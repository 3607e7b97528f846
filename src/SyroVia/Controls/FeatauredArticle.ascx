<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.FeatauredArticle" %>
<div id="FeaturedArticle" runat="server">
</div>
<asp:Literal ID="FeaturedArticleNotSet" runat="server" />
