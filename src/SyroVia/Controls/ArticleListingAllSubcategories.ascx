<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ArticleListingAllSubcategories" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<asp:Repeater ID="ArticleListingAllSubcategoriesRepeater" runat="server" OnItemDataBound="ArticleListingAllSubcategoriesRepeater_ItemDataBound"><ItemTemplate>
  <uc:ArticleListingControl ID="ArticleListing2" runat="server" />
</ItemTemplate></asp:Repeater>
