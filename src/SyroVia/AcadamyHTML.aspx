<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.AcadamyHTML" MasterPageFile="~/Site.Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:Repeater ID="AcademyHtmlRepeater" runat="server" OnItemDataBound="academyhtml_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="ratingLiteral" runat="server" />
  <asp:Literal ID="PriceLiteral" runat="server" />
</ItemTemplate></asp:Repeater>
</asp:Content>
