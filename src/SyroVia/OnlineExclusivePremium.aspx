<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.OnlineExclusivePremium" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<%= promoPageTitle %> <%= promoLinkText %>
<asp:Repeater ID="videoRepeater" runat="server" OnItemDataBound="videoRepeater_ItemDataBound"><ItemTemplate>
  <asp:Literal ID="VideoHTML" runat="server" />
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="OtherYouMayLikeRepeater" runat="server"><ItemTemplate>
  <%# Eval("Title") %>
</ItemTemplate></asp:Repeater>
</asp:Content>
