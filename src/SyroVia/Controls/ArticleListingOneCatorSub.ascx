<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ArticleListingOneCatorSub" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<uc:ArticleListingControl ID="ArticleListingControl" runat="server" />
<div id="al_see_more" runat="server">
</div>
