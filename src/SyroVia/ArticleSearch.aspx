<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ArticleSearch" %>
<asp:Literal ID="feed" runat="server" />
