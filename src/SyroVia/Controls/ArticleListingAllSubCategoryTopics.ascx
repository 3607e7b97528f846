<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ArticleListingAllSubCategoryTopics" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<asp:Repeater ID="ArticleListingAllSubcategoriesTopicsRepeater" runat="server" OnItemDataBound="ArticleListingAllSubcategoriesTopicsRepeater_ItemDataBound"><ItemTemplate>
  <uc:ArticleListingControl ID="ArticleListing2" runat="server" />
</ItemTemplate></asp:Repeater>
