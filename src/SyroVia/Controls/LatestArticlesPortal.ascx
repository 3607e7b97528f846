<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.LatestArticlesPortal" %>
<%@ Register TagPrefix="uc" TagName="ArticleListingControl" Src="~/Controls/ArticleListingControl.ascx" %>
<uc:ArticleListingControl ID="ArticleListingLatestControl" runat="server" ListingSectionName="latest" />
