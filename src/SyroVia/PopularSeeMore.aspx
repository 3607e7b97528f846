<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.PopularSeeMore" %>
<asp:Literal ID="PopularArticlesHTML" runat="server" />
